/*
 * Plain exception type that passes its message straight to the Exception base class.
 */
using System;
using System.Runtime.CompilerServices;

public class SqliteException : Exception
{
    public SqliteException(string message) : base(message)
    {
    }
}
