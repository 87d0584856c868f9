/*
 * Places a stage's jellies by reusing pooled JellyControl objects rather than creating any. For
 * stage num, each of the four StageNum arrays lists position codes, and array k gives its jellies
 * jellyNum k. Each code picks a position group and an index within it, and the first inactive
 * jelly in that group's pool is moved there and activated. GameManager is cleared and switched to
 * gameMode 2 before placement.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One stage's list of position codes for a single jelly kind.
/// </summary>
[System.Serializable]
public class StageNum
{
	public int[] jellyNum;
}

public class StageJellyMaker : MonoBehaviour
{

	public GameManager _gameManager;
	public JellyMaker _jellyMaker;

	public Transform[] firstJellyPos;
	public Transform[] secondJellyPos;
	public Transform[] thirdJellyPos;

	/// <summary>
	/// Indexed by stage; the digit in the field name becomes the jellyNum of every jelly it places.
	/// </summary>
	public StageNum[] stageNum0;
	public StageNum[] stageNum1;
	public StageNum[] stageNum2;
	public StageNum[] stageNum3;

	/// <summary>
	/// Three pools, one per position group, matching firstJellyPos, secondJellyPos and
	/// thirdJellyPos. They start empty here, and a code for an empty or fully active pool places
	/// nothing.
	/// </summary>
	public List<JellyControl>[] stageJelly = new List<JellyControl>[3] {new List<JellyControl> (),new List<JellyControl> (),new List<JellyControl> ()};

	public void MakeStageJelly (int num)
	{
		_gameManager.JellyClear ();
		_gameManager.gameMode = 2;

		// Codes below 35 index firstJellyPos directly. Codes 35 to 74 index secondJellyPos after
		// subtracting 35, and codes of 75 and up index thirdJellyPos after subtracting 75. For
		// example, code 40 goes to secondJellyPos[5] and code 80 to thirdJellyPos[5].
		for (int i = 0; i < stageNum0[num].jellyNum.Length;i++) {
			if (stageNum0 [num].jellyNum [i] < 35) {
				for (int j = 0; j < stageJelly[0].Count; j++) {
					// Takes the first inactive jelly and breaks, so each code activates at most
					// one jelly. A jelly activated by an earlier code is already active and is
					// skipped.
					if (!stageJelly[0][j].gameObject.activeSelf) {
						stageJelly [0] [j].transform.position = firstJellyPos [stageNum0 [num].jellyNum [i]].position;
						// Position and kind are set before SetActive, so the jelly is enabled
						// already in its new place and kind.
						stageJelly [0] [j].jellyNum = 0;
						stageJelly [0] [j].gameObject.SetActive (true);
						break;
					}
				}
			} else if (stageNum0 [num].jellyNum [i] < 75) {
				for (int j = 0; j < stageJelly[1].Count; j++) {
					if (!stageJelly[1][j].gameObject.activeSelf) {
						stageJelly [1] [j].transform.position = secondJellyPos [stageNum0 [num].jellyNum [i] - 35].position;
						stageJelly [1] [j].jellyNum = 0;

						stageJelly [1] [j].gameObject.SetActive (true);
						break;
					}
				}

			} else {
				for (int j = 0; j < stageJelly[2].Count; j++) {
					if (!stageJelly[2][j].gameObject.activeSelf) {
						stageJelly [2] [j].transform.position = thirdJellyPos [stageNum0 [num].jellyNum [i] - 75].position;
						stageJelly [2] [j].jellyNum = 0;
						stageJelly [2] [j].gameObject.SetActive (true);
						break;
					}
				}
			}
		}

		// Same placement as the first pass, but these jellies get jellyNum 1.
		for (int i = 0; i < stageNum1[num].jellyNum.Length;i++) {
			if (stageNum1 [num].jellyNum [i] < 35) {
				for (int j = 0; j < stageJelly[0].Count; j++) {
					if (!stageJelly[0][j].gameObject.activeSelf) {
						stageJelly [0] [j].transform.position = firstJellyPos [stageNum1 [num].jellyNum [i]].position;
						stageJelly [0] [j].jellyNum = 1;

						stageJelly [0] [j].gameObject.SetActive (true);
						break;
					}
				}
			} else if (stageNum1 [num].jellyNum [i] < 75) {
				for (int j = 0; j < stageJelly[1].Count; j++) {
					if (!stageJelly[1][j].gameObject.activeSelf) {
						stageJelly [1] [j].transform.position = secondJellyPos [stageNum1 [num].jellyNum [i] - 35].position;
						stageJelly [1] [j].jellyNum = 1;
						stageJelly [1] [j].gameObject.SetActive (true);
						break;
					}
				}

			} else {
				for (int j = 0; j < stageJelly[2].Count; j++) {
					if (!stageJelly[2][j].gameObject.activeSelf) {
						stageJelly [2] [j].transform.position = thirdJellyPos [stageNum1 [num].jellyNum [i] - 75].position;
						stageJelly [2] [j].jellyNum = 1;
						stageJelly [2] [j].gameObject.SetActive (true);
						break;
					}
				}
			}
		}

		// Same placement again, giving jellyNum 2.
		for (int i = 0; i < stageNum2[num].jellyNum.Length;i++) {
			if (stageNum2 [num].jellyNum [i] < 35) {
				for (int j = 0; j < stageJelly[0].Count; j++) {
					if (!stageJelly[0][j].gameObject.activeSelf) {
						stageJelly [0] [j].transform.position = firstJellyPos [stageNum2 [num].jellyNum [i]].position;
						stageJelly [0] [j].jellyNum = 2;

						stageJelly [0] [j].gameObject.SetActive (true);
						break;
					}
				}
			} else if (stageNum2 [num].jellyNum [i] < 75) {
				for (int j = 0; j < stageJelly[1].Count; j++) {
					if (!stageJelly[1][j].gameObject.activeSelf) {
						stageJelly [1] [j].transform.position = secondJellyPos [stageNum2 [num].jellyNum [i] - 35].position;
						stageJelly [1] [j].jellyNum = 2;
						stageJelly [1] [j].gameObject.SetActive (true);
						break;
					}
				}

			} else {
				for (int j = 0; j <stageJelly[2].Count; j++) {
					if (!stageJelly[2][j].gameObject.activeSelf) {
						stageJelly [2] [j].transform.position = thirdJellyPos [stageNum2 [num].jellyNum [i] - 75].position;
						stageJelly [2] [j].jellyNum = 2;
						stageJelly [2] [j].gameObject.SetActive (true);
						break;
					}
				}
			}
		}

		// Last pass, giving jellyNum 3. The passes run in order 0 to 3, so when a pool runs short,
		// the later kinds are the ones left out.
		for (int i = 0; i < stageNum3[num].jellyNum.Length;i++) {
			if (stageNum3 [num].jellyNum [i] < 35) {
				for (int j = 0; j < stageJelly[0].Count; j++) {
					if (!stageJelly[0][j].gameObject.activeSelf) {
						stageJelly [0] [j].transform.position = firstJellyPos [stageNum3 [num].jellyNum [i]].position;
						stageJelly [0] [j].jellyNum = 3;

						stageJelly [0] [j].gameObject.SetActive (true);
						break;
					}
				}
			} else if (stageNum3 [num].jellyNum [i] < 75) {
				for (int j = 0; j < stageJelly[1].Count; j++) {
					if (!stageJelly[1][j].gameObject.activeSelf) {
						stageJelly [1] [j].transform.position = secondJellyPos [stageNum3 [num].jellyNum [i] - 35].position;
						stageJelly [1] [j].jellyNum = 3;
						stageJelly [1] [j].gameObject.SetActive (true);
						break;
					}
				}

			} else {
				for (int j = 0; j < stageJelly[2].Count; j++) {
					if (!stageJelly[2][j].gameObject.activeSelf) {
						stageJelly [2] [j].transform.position = thirdJellyPos [stageNum3 [num].jellyNum [i] - 75].position;
						stageJelly [2] [j].jellyNum = 3;
						stageJelly [2] [j].gameObject.SetActive (true);
						break;
					}
				}
			}
		}
	}
}
