/*
 * Looks up types through CSVAdapter and converts a sheet name and record string into the matching
 * enum value, or null.
 */
using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// A few handy convenience methods.
/// </summary>
public static class CSVUtility
{
	public static Type GetType(string typeName)
	{
		return CSVAdapter.GetType (typeName);
	}
	
	public static System.Enum SafeCast(string sheet, string record)
	{
		if (GetType(sheet.ToUpper()) != null){
			// The upper-cased sheet names the enum type, but the record must match a member name
			// exactly.
			if(Enum.IsDefined(GetType(sheet.ToUpper()),record))
			return (System.Enum)Enum.Parse(GetType(sheet.ToUpper()),record);
		}
		return null;
	}
}
