// Stand-in for the gyro sensor plugin: the device has no gyroscope, so the reading stays zero.
using UnityEngine;

public static class Sensor
{
	public enum Type { Gyroscope = 0, Accelerometer = 1, MagneticField = 2, Orientation = 3 }

	public static Vector3 gyroscope = Vector3.zero;

	public static void Activate(Type sensorType)
	{
		Debug.Log("[Sensor] Activate " + sensorType + ": no such sensor, readings stay zero");
	}
}
