/*
 * Displays one production value: translated title, icon, units and number. SetBlank clears all
 * four.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Cydazo.Links
{
	public class ProductionDataUI : MonoBehaviour
	{
		[SerializeField]
		TranslatableUiText titleText;

		[SerializeField]
		Image iconImage;

		[SerializeField]
		Text unitsText;

		[SerializeField]
		Text valueText;

		public void SetData(ProductionDataForUI data)
		{
			titleText.Translatable = data.description;
			iconImage.sprite = data.icon;
			unitsText.text = data.units;
			// float.ToString uses the current culture, so 5.5 may read 5,5 on some devices.
			valueText.text = data.value.ToString();
		}

		[ContextMenu("Set Blank")]
		public void SetBlank()
		{
			titleText.Translatable = TranslatableString.Blank;
			iconImage.sprite = null;
			unitsText.text = string.Empty;
			valueText.text = string.Empty;
		}

		/// <summary>
		/// Editor check that fills the row with a sample value of 5.5 U.
		/// </summary>
		[ContextMenu("Test")]
		private void Test()
		{
			ProductionDataForUI data = new ProductionDataForUI
			{
				description = TranslatableString.Blank,
				icon = null,
				units = "U",
				value = 5.5F
			};
			SetData(data);
		}
	}
}
