/*
 * Asset holding one ProductionDataForUI template; DataTemplates finds it by asset name.
 */
using UnityEngine;

namespace Cydazo.Links
{

	[CreateAssetMenu(menuName ="Cydazo/Production Data")]
	public class ProductionData : ScriptableObject
	{
		public ProductionDataForUI productionDataForUI;
	}
}
