/*
 * An attribute that carries an optional free-text description, empty by default.
 */
using System;

public class ImpulseProcedureAttribute : Attribute
{
    public string description = string.Empty;
    
    public ImpulseProcedureAttribute(string description = "")
    {
        this.description = description;
    }
}
