/*
 * Base class for config loaders, whose load returns success. CheckTxtDataType treats text as XML
 * when, after trimming, it starts with "<?xml", and as JSON otherwise.
 */
using UnityEngine;
using System;
using System.Xml.Schema;

public abstract class AbsLoadConfig
{
	abstract public bool load(string txt);
	
	public enum DataType{
		DT_XML,
		DT_Json
	}
	
	public static DataType CheckTxtDataType(string txt)
	{
		DataType type;
		if(txt.Trim().StartsWith("<?xml"))
		{
			type = DataType.DT_XML;
		}else
		{
			type = DataType.DT_Json;
		}
		
		return type;
	}
}
