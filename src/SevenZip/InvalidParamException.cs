/*
 * Exception for the SevenZip namespace whose message is always "Invalid Parameter".
 */
using System;
namespace SevenZip
{
	internal class InvalidParamException : ApplicationException
	{
		public InvalidParamException() : base("Invalid Parameter")
		{
		}
	}
}
