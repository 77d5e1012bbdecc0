/*
 * Exception for the SevenZip namespace whose message is always "Data Error".
 */
using System;
namespace SevenZip
{
	internal class DataErrorException : ApplicationException
	{
		public DataErrorException() : base("Data Error")
		{
		}
	}
}
