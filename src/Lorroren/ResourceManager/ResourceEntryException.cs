/*
 * Exception types for the resource manager; the not-found one keeps the category and path it was
 * raised for and builds its message from them, as in "Bytes: a.bin is not found in ResourceEntry".
 */
using System;

namespace Lorroren.ResourceManager 
{
	public class PreFetchException : Exception
	{
		public PreFetchException(string message) : base(message)
		{
		}
	}
	
	public class ResourceEntryNotFoundException : Exception
	{
		public ResourceEntryNotFoundException(string category, string filePath) : base(string.Format("{0}: {1} is not found in ResourceEntry", category, filePath))
		{
			this.Category = category;
			this.FilePath = filePath;
		}		
		
		public string Category { get; private set; }
		
		public string FilePath { get; private set;}
	}
}
