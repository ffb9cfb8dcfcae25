/*
 * Groups customization entries under one CustomizationType and the enum type describing them; the
 * constructor starts the list empty, so callers fill it afterwards.
 */
using System;
using System.Collections.Generic;

public class WeaponCustomizationList
{
    public CustomizationType customizationType;

    public Type customizationTypeEnum;

    public List<SingleCustomizationInfo> customizations;

    public WeaponCustomizationList(CustomizationType customizationType, Type enumType)
    {
        this.customizationType = customizationType;
        this.customizationTypeEnum = enumType;
        this.customizations = new List<SingleCustomizationInfo>();
    }
}
