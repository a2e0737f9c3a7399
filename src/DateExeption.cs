/*
 * Exception subclass whose three constructors pass their arguments unchanged to Exception's
 * matching constructors.
 */
using System;

public class DateExeption : Exception{
	public DateExeption() :base() {}
	public DateExeption( string message ) : base( message ) {}
	public DateExeption( string message, Exception inner ) : base(message, inner) {}
}
