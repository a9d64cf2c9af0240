using System;
using System.Collections.Generic;
using Localization;
using UnityEngine;

namespace Cydazo.Links
{
	/// <summary>
	/// A struct, so each section filled from a template gets its own copy.
	/// </summary>
	[Serializable]
	public struct ProductionDataForUI
	{
		public TranslatableString description;
		public Sprite icon;
		public string units;
		public float value;
		public string code;
	}

	[Serializable]
	public struct MachineProductionData
	{
		public string machine;
		public string machineName;
		public Sprite machineIcon;
		public List<ProductionDataForUI> data;
	}
}
