/*
 * Raised by FieldsCollectionBase.FieldIndexOf, and through it by RenameField, when a field name is
 * unknown.
 */
using System;

namespace SolleVo.Data
{
  [Serializable()]
  public class FieldNotFoundException:System.Exception
  {
    public FieldNotFoundException():base()
    {
    }

    public FieldNotFoundException(string message) : base(message)
    {
    }
    
}
}
