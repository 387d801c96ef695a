/*
 * Holds references for the simple pack page: layouts for two to six rewards, colors, price and
 * discount texts, timer, backgrounds, sale labels and close button, all filled by
 * PackFloatingManager.Init.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Models;

namespace Bowling.GUI
{
	public class SimplePack : MonoBehaviour
	{
		public Pack two;
		public Pack three;
		public Pack four;
		public Pack five;
		public Pack six;
		public Image back;
		public Image button;
		public Text txt;
		public Text sales;
		public GameObject counter;
		public SaleTimer saleTimer;
		public List<GameObject> images;
		public List<string> imagePaths;
		public Image BackgroundImage;
		public List<GameObject> salesLabels;
		public Button closeButton;
		public SimplePack() : base()
		{
		}
	}
}
