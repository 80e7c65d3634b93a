using System;

/// <summary>
/// Marks a type for the MessagePack type-map generator (see IMsgPackConfig). name is the API
/// route the type is decoded for; isArray marks a response that arrives as an array of the type.
/// Global namespace, since the marked types rarely import Lorroren.Http.
/// </summary>
public class MsgpackTypemapAttribute : Attribute
{
	public string Name { get; private set; }

	public bool IsArray { get; private set; }

	public MsgpackTypemapAttribute()
	{
	}

	public MsgpackTypemapAttribute(string name)
		: this(name, false)
	{
	}

	public MsgpackTypemapAttribute(string name, bool isArray)
	{
		Name = name;
		IsArray = isArray;
	}
}
