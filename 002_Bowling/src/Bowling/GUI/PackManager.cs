/*
 * Holds one pack page's simple and complex views and the shop item id it displays.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;
using Client.ResourceSystem;
using UnityEngine.Events;

namespace Bowling.GUI
{
	public class PackManager : MonoBehaviour
	{
		public ComplexPack complexpack;
		public SimplePack simplepack;
		public int PackId;
		public PackManager() : base()
		{
		}
	}
}
