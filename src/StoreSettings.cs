using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's packages as set in the inspector.
/// </summary>
public class StoreSettings : MonoBehaviour
{
	public static StoreSettings Instance;

	public List<Package> Packages = new List<Package>();

	void Awake()
	{
		Instance = this;
	}

	[System.Serializable]
	public class Package
	{
		public string Sku;
		public float Price;
		// Seeds the package gives.
		public int Amount;
	}
}
