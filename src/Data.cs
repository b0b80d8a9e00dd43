/*
 * [Serializable] lets Unity serializers such as JsonUtility write and read its public fields as
 * one record; it has no behaviour of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal class Data
{
	public int i_level;

	public int i_best;

	public int i_money;

	public int index;

	public bool max;

	public int i_selectedSkin;

	public bool bl_setVibrate;

	public bool bl_setSound;

	public List<int> skins;

	public bool pushnotstart;

	public bool accept;
}
