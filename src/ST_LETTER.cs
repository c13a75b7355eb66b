/*
 * A component that holds one letter's fields, with no behaviour.
 */
using UnityEngine;

public class ST_LETTER : MonoBehaviour
{
	public int check;
	public int data;
	public string date;
	public int id;
	public string info;
	public string sender;
	public int type;
}
