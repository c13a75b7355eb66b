/*
 * Each frame, sets UIManager.instance.TouchNum to 2 while obj_game is active and to 1 otherwise,
 * writing only when the value differs. Does nothing until UIManager.instance exists.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour
{
	public GameObject obj_game;

	void Update ()
	{
		//**********************************************
		UIManager um = UIManager.instance;
		if(um == null)
			return;
		
		if(obj_game.active == false)
		{
			if(um.TouchNum != 1)
				um.TouchNum = 1;
		}

		if(obj_game.active == true)
		{
			if(um.TouchNum != 2)
				um.TouchNum = 2;
		}
		//**********************************************
	}
}
