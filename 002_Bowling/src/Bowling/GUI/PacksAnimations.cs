/*
 * Serializable holders that link pack UI pieces to scene objects: ComplexPack groups sub-packs, a
 * sale timer, a background, a counter and a close button, and each sub-pack carries its texts,
 * button, border and image entries.
 */
using System;
using System.Collections.Generic;
using Models;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
	public class ComplexPack : MonoBehaviour
	{
		public List<ComplexSubPack> subpacks;
		public SaleTimer saleTimer;
		public Image backGround;
		public GameObject counter;
		public Button closeButton;
	}

	[Serializable]
	public class Pack
	{
		public GameObject root;
		public List<PackPrefabManager> objs;
	}

	[Serializable]
	public class SaleTimer
	{
		public Text[] days;
		public Text[] hours;
	}

	[Serializable]
	public class ComplexSubPack
	{
		public Text Chips;
		public Text Coins;
		public Text price;
		public Button button;
		public Text percent;
		public Image border;
		public List<ImageID> imageID;
	}

	[Serializable]
	public class ImageID
	{
		public GameObject image;
		/// <summary>
		/// Pairs an image object with an id and the button and text colours used with it.
		/// </summary>
		public int ID;
		public Color32 buttonColor;
		public Color32 textColor;
	}
}
