/*
 * Serializable record holding an entry's id, score, name and lock flag.
 */
using System;

[Serializable]
public class GameVO {
	
	public int id;
	public int score;
	public string name;
	public bool isLock;

}
