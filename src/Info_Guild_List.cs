/*
 * Holds a static instance slot and a set_Receive whose body does nothing with any reply.
 */
using UnityEngine;

public class Info_Guild_List : MonoBehaviour
{
	public static Info_Guild_List instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}
}
