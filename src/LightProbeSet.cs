using UnityEngine;

public class LightProbeSet : MonoBehaviour {

	public LightProbes probe;

	// Use this for initialization
	void Start () {
		// With no probe assigned, the scene keeps its current light probes.
		if(probe!=null){
			LightmapSettings.lightProbes = probe;
		}
	}
}
