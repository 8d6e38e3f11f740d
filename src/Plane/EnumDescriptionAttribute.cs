/*
 * Attribute allowed once per field; it stores the description string given to the constructor and
 * exposes it through a read-only property.
 */
using System;

namespace Proj_CarFactory.Plane
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class EnumDescriptionAttribute : Attribute
	{
		private string description;

		public string Description
		{
			get
			{
				return description;
			}
		}

		public EnumDescriptionAttribute(string description)
		{
			this.description = description;
		}

	}

}
