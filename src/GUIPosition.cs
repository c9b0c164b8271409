/*
 * Scales every listed GUITexture inset and GUIText offset once, in Start, from a 1024x768 layout
 * to the current screen. Font size uses the mean of the two ratios: at 1280x720 the ratios 1.25
 * and 0.9375 give 1.09375, so size 20 becomes 21 after truncation.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIPosition : MonoBehaviour
{
	private Vector2[] GUIPositionsStart;

	public GUITexture[] AllGUI;

	private Vector2 Proportions;

	public GUIText[] AllText;

	private Vector2[] TextIPositions;

	public void Start()
	{
		Proportions.x = Screen.width / 1024f;
		Proportions.y = Screen.height / 768f;
		GUIPositionsStart = new Vector2[AllGUI.Length];
		TextIPositions = new Vector2[AllText.Length];
		for (int i = 0; i < AllGUI.Length; i++)
		{
			GUIPositionsStart[i] = new Vector2(AllGUI[i].pixelInset.x - 512f, AllGUI[i].pixelInset.y - 384f);
			AllGUI[i].pixelInset = new Rect(AllGUI[i].pixelInset.x * Proportions.x, AllGUI[i].pixelInset.y * Proportions.y, AllGUI[i].pixelInset.width * Proportions.x, AllGUI[i].pixelInset.height * Proportions.y);
		}
		for (int j = 0; j < AllText.Length; j++)
		{
			AllText[j].pixelOffset = new Vector2(AllText[j].pixelOffset.x * Proportions.x, AllText[j].pixelOffset.y * Proportions.y);
			AllText[j].fontSize = (int)(AllText[j].fontSize * (Proportions.x + Proportions.y) / 2f);
		}
	}
}
