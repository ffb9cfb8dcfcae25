/*
 * Groups one weapon's customization options by CustomizationType, with one WeaponCustomizationList
 * per type, created the first time an option of that type is added. Lookups scan the lists in
 * insertion order and return null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponCustomizationInfo {

	public WeaponID weaponID
	{
		get; private set;
	}

	private List<WeaponCustomizationList> customizations;

	public WeaponCustomizationInfo(WeaponID weaponID)
	{
		this.weaponID = weaponID;
		customizations = new List<WeaponCustomizationList>();
	}

	/// <summary>
	/// Reuses the first list that has the same CustomizationType. enumType is used only when that
	/// list is created, so a later call with a different enumType still lands in the existing list.
	/// Options are appended without any duplicate check.
	/// </summary>
	public void AddCustomization(CustomizationType customizationType, System.Type enumType ,object customization, int costCoins, int costDiamonds, string[] name){
		WeaponCustomizationList weaponCustomizationList = null;
		bool customizationTypeExists = false;
		foreach (WeaponCustomizationList curWeaponCustomizationList in customizations) {
			if(curWeaponCustomizationList.customizationType == customizationType){
				weaponCustomizationList = curWeaponCustomizationList;
				customizationTypeExists = true;
				break;
			}
		}
		if(customizationTypeExists == false){
			weaponCustomizationList = new WeaponCustomizationList(customizationType, enumType);
			customizations.Add(weaponCustomizationList);
		}
		SingleCustomizationInfo info = new SingleCustomizationInfo(enumType, customization, costCoins, costDiamonds, name);
		weaponCustomizationList.customizations.Add(info);

	}

	/// <summary>
	/// Returns null when no option of this type has been added.
	/// </summary>
	public WeaponCustomizationList GetWeaponCustomizationList(CustomizationType customizationType){
		foreach (WeaponCustomizationList curWeaponCustomizationList in customizations) {
			if(curWeaponCustomizationList.customizationType == customizationType){
				return curWeaponCustomizationList;
			}
		}
		return null;
	}

	public SingleCustomizationInfo GetSingleCustomizationInfo(CustomizationType customizationType, System.Type type ,object customization)
	{
		WeaponCustomizationList weaponCustomizationList = null;
		bool customizationTypeExists = false;
		foreach (WeaponCustomizationList curWeaponCustomizationList in customizations) {
			if(curWeaponCustomizationList.customizationType == customizationType){
				weaponCustomizationList = curWeaponCustomizationList;
				customizationTypeExists = true;
				break;
			}
		}

		if (customizationTypeExists == false) {
			Debug.Log("Couldn't find list of type " + customizationType);
			return null;
		}

		foreach(SingleCustomizationInfo customizationInfo in weaponCustomizationList.customizations){
			// object.Equals on boxed values matches only when both type and value agree, so an
			// enum value never matches a boxed int with the same number; the first match wins.
			if(object.Equals(customizationInfo.customization, customization)){
				return customizationInfo;
			}
		}

		Debug.Log("Couldn't find customization of type " );
		return null;
	}

}
