// Stand-in for SimpleSQL (Echo17): marks a row class's key column.
using System;

namespace SimpleSQL
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class PrimaryKeyAttribute : Attribute
	{
	}
}
