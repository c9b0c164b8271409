/*
 * Records in the static four-slot move array which side trigger touched an object tagged
 * "buckleblood": slot 0 front, 1 back, 2 left and 3 right, chosen by the Direction string. Start
 * reallocates the array, which clears every slot, and nothing here sets a slot back to false.
 */
using System;
using UnityEngine;

[Serializable]
public class Directiondetermination : MonoBehaviour
{
	public string Direction;

	public static bool[] move;

	public void Start()
	{
		move = new bool[4];
	}

	public void Update()
	{
	}

	public void OnTriggerEnter(Collider other)
	{
		if (Direction == "front" && other.GetComponent<Collider>().transform.tag == "buckleblood")
		{
			move[0] = true;
			print("2");
		}
		if (Direction == "back" && other.GetComponent<Collider>().transform.tag == "buckleblood")
		{
			move[1] = true;
			print("1");
		}
		if (Direction == "left" && other.GetComponent<Collider>().transform.tag == "buckleblood")
		{
			move[2] = true;
			print("3");
		}
		if (Direction == "right" && other.GetComponent<Collider>().transform.tag == "buckleblood")
		{
			move[3] = true;
			print("4");
		}
	}
}
