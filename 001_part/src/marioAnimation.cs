/*
 * Each frame, reads the Player-tagged object's PlatformWalker state and shows one cell range of a
 * sprite sheet by setting the material's main texture offset and scale. States are checked in
 * order: dead, jumping, skidding (momentum against the pressed button), fast run, slow run, idle.
 * The row passed in picks the facing and the column picks the pose.
 */
using System;
using UnityEngine;

[Serializable]
public class marioAnimation : MonoBehaviour
{
	public int colCount;
	public int rowCount;
	public int rowNumber;
	public int colNumber;
	public int totalCells;
	public int fps;
	public Vector2 offset;
	public int marioTurn;

	public marioAnimation()
	{
		colCount = 4;
		rowCount = 4;
		marioTurn = 0;
	}

	public void Update()
	{
		GameObject player = GameObject.FindWithTag("Player");
		if (player.GetComponent<PlatformWalker>().marioDead)
			SetSpriteAnimation(8, 4, marioTurn, 7, 1, 1);
		else if (player.GetComponent<PlatformWalker>().marioJumping)
			SetSpriteAnimation(8, 4, marioTurn, 6, 1, 1);
		else if (player.GetComponent<PlatformWalker>().marioMomentum > 0 && player.GetComponent<PlatformWalker>().marioButton < 0)
			SetSpriteAnimation(8, 4, 0, 5, 1, 1);
		else if (player.GetComponent<PlatformWalker>().marioMomentum < 0 && player.GetComponent<PlatformWalker>().marioButton > 0)
			SetSpriteAnimation(8, 4, 1, 5, 1, 1);
		else if (Mathf.Abs(player.GetComponent<PlatformWalker>().marioMomentum) > 0.7f)
			SetSpriteAnimation(8, 4, GetMarioTurn(), 1, 4, 20);
		else if (Mathf.Abs(player.GetComponent<PlatformWalker>().marioMomentum) > 0.03f)
			SetSpriteAnimation(8, 4, GetMarioTurn(), 1, 4, 15);
		else
			SetSpriteAnimation(8, 4, GetMarioTurn(), 0, 1, 1);
	}

	public int GetMarioTurn()
	{
		GameObject player = GameObject.FindWithTag("Player");
		// A zero direction changes nothing, so Mario keeps facing the way he last moved.
		if (player.GetComponent<PlatformWalker>().marioDirection > 0)
			marioTurn = 0;
		if (player.GetComponent<PlatformWalker>().marioDirection < 0)
			marioTurn = 1;
		return marioTurn;
	}

	// Set the animation
	public void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		// Example: fps 20 at Time.time 1.3 gives 26, and with 4 cells 26 % 4 = 2. On an 8-column
		// sheet the size is (0.125, 0.25), uIndex is 2, and with colNumber 1 offsetX is 0.375.
		int index = (int)(Time.time * fps);
		index = index % totalCells;

		Vector2 size = new Vector2(1.0f / colCount, 1.0f / rowCount);

		var uIndex = index % colCount;
		var vIndex = index / colCount;

		float offsetX = (uIndex + colNumber) * size.x;
		// UV space starts at the bottom left, so rows are counted down from the top, and row 0
		// sits at 1 - size.y.
		float offsetY = (1.0f - size.y) - (vIndex + rowNumber) * size.y;
		offset = new Vector2(offsetX, offsetY);
		
		renderer.material.SetTextureOffset("_MainTex", offset);
		renderer.material.SetTextureScale("_MainTex", size);
	}
	public void Main()
	{
	}
}
