/*
 * Carries a message string in its own Message property, which hides Exception.Message rather than
 * overriding it.
 */
using System;

/// <summary>
/// Achivment exeption.
/// </summary>
public class AchivmentExeption : Exception
{
    public AchivmentExeption(string message)
    {
        this.Message = message;
    }
    
    public string Message
    {
        get;
        private set;
    }
}
