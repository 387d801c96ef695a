/*
 * Adds no members, so it behaves exactly like its base class.
 */
using UnityEngine;

public class AppsFlayerDummy : AppsFlalyerImplementation{
	
}
