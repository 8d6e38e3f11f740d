/*
 * Turns an enum value into display text. The text comes from an EnumDescriptionAttribute on the
 * enum member when one is present, and otherwise it is the member name. GetPlaneStateName applies
 * this to PlaneState values.
 */
using System;
using System.Reflection;

namespace Proj_CarFactory.Plane
{
    public static class EnumHelper
    {
        public static string GetDescription(Enum value)
        {
            if (value == null)
                throw new ArgumentException("value");

            string description = value.ToString();
            // The field is looked up by the name that ToString returns for the value.
            FieldInfo fieldInfo = value.GetType().GetField(description);
            EnumDescriptionAttribute[] attributes = (EnumDescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);

            // Only the first attribute is read, and the false argument means attributes inherited
            // from base members are not searched.
            if (attributes != null && attributes.Length > 0)
                description = attributes[0].Description;

            return description;
        }

        public static string GetPlaneStateName(this PlaneState planeState)
        {
            return GetDescription(planeState);
        }
    }
}
