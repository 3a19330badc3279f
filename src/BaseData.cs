/*
 * Fills an object's public fields from a string-keyed dictionary or a LitJson object by matching
 * each field name, plus an optional prefix, to a key and converting common type mismatches. It can
 * also dump the fields back into a dictionary. Subclasses declare public fields, and every
 * constructor and InitFromDictionary overload goes through the single reflective loop in
 * _InitFromDictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Data;
using LitJson;

public class BaseData
{
	public int isShow;

	public string id = "0";

	public BaseData()
	{
	}

	public BaseData(Dictionary<string, object> data, string prefix = "")
	{
		this._InitFromDictionary(data, prefix);
	}

	public BaseData(JsonData data, string prefix = "")
	{
		this._InitFromDictionary(data, prefix);
	}

	/// <summary>
	/// Keys are looked up as prefix plus field name, e.g. prefix "p_" and field id reads key
	/// "p_id". A missing key leaves the field unchanged.
	/// </summary>
	private void _InitFromDictionary(object data, string prefix = "")
	{
		Type type = this.GetType();
		FieldInfo[] fields = type.GetFields();
		foreach (FieldInfo fieldInfo in fields)
		{
			object obj = null;
			string text = prefix + fieldInfo.Name;
			if (data.GetType() == typeof(Dictionary<string, object>))
			{
				Dictionary<string, object> dictionary = data as Dictionary<string, object>;
				if (dictionary.ContainsKey(text))
				{
					obj = dictionary[text];
				}
			}
			else if (data.GetType() == typeof(JsonData))
			{
				JsonData jsonData = data as JsonData;
				// JSON values are unboxed into int, string, bool, long or double. Other JSON
				// kinds, such as arrays or objects, leave obj null and the field untouched.
				if (!jsonData.Keys.Contains(text))
				{
					obj = null;
				}
				else if (jsonData[text].IsInt)
				{
					obj = (int)jsonData[text];
				}
				else if (jsonData[text].IsString)
				{
					obj = (string)jsonData[text];
				}
				else if (jsonData[text].IsBoolean)
				{
					obj = (bool)jsonData[text];
				}
				else if (jsonData[text].IsLong)
				{
					obj = (long)jsonData[text];
				}
				else if (jsonData[text].IsDouble)
				{
					obj = (double)jsonData[text];
				}
			}
			if (obj != null)
			{
				// DBNull entries are skipped just like missing keys.
				if (obj.GetType() != typeof(DBNull))
				{
					if (fieldInfo.FieldType == typeof(string) && obj.GetType() == typeof(string))
					{
						try
						{
							fieldInfo.SetValue(this, obj as string);
						}
						catch (Exception)
						{
							fieldInfo.SetValue(this, string.Empty);
						}
					}
					else if (fieldInfo.FieldType == typeof(int) && obj.GetType() == typeof(string))
					{
						try
						{
							// A string that fails int.Parse, e.g. "abc", sets the field to 0
							// instead of throwing.
							fieldInfo.SetValue(this, int.Parse(obj as string));
						}
						catch (Exception)
						{
							fieldInfo.SetValue(this, 0);
						}
					}
					else if (fieldInfo.FieldType == typeof(int) && obj.GetType() == typeof(long))
					{
						// A long outside the int range makes int.Parse throw here, since this
						// branch has no catch.
						fieldInfo.SetValue(this, int.Parse(obj.ToString()));
					}
					else if (fieldInfo.FieldType == typeof(int) && obj.GetType() == typeof(bool))
					{
						if ((bool)obj)
						{
							fieldInfo.SetValue(this, 1);
						}
						else
						{
							fieldInfo.SetValue(this, 0);
						}
					}
					else if ((obj.GetType() == typeof(long) || obj.GetType() == typeof(int)) && fieldInfo.FieldType == typeof(string))
					{
						fieldInfo.SetValue(this, obj.ToString());
					}
					else
					{
						// Any other pairing is stored as it is, and SetValue throws if the value
						// cannot be assigned to the field, e.g. a double into an int field.
						fieldInfo.SetValue(this, obj);
					}
				}
			}
		}
	}

	public void InitFromDictionary(Dictionary<string, object> data, string prefix = "")
	{
		this._InitFromDictionary(data, prefix);
	}

	public void InitFromDictionary(JsonData data, string prefix = "")
	{
		this._InitFromDictionary(data, prefix);
	}

	/// <summary>
	/// Keys are bare field names with no prefix, so feeding the result back into InitFromDictionary
	/// matches only with an empty prefix.
	/// </summary>
	public Dictionary<string, object> GenerateDictionary()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		Type type = this.GetType();
		FieldInfo[] fields = type.GetFields();
		foreach (FieldInfo fieldInfo in fields)
		{
			dictionary.Add(fieldInfo.Name, fieldInfo.GetValue(this));
		}
		return dictionary;
	}
}
