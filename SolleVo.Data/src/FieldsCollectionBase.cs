/*
 * Keeps an ordered list of fields together with a case-insensitive map from field name to list
 * position, so fields can be found by name or by index. Inserts, removals, clears and renames
 * update the map alongside the list, either with one entry or by rebuilding it from the list, and
 * inserts, removals and clears then raise OnFieldsCollectionChange. The IFieldsCollection
 * interface exposes the collection as IField items whatever the concrete field type T is. Field
 * names must be unique ignoring case, since the map cannot hold two of them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace SolleVo.Data
{
  public interface IFieldsCollection:ICollection<IField>
  {
    event FieldsCollectionChangeHandler OnFieldsCollectionChange;

    /// <summary>
    /// In FieldsCollectionBase, FieldIndexOf throws for an unknown name while IndexOf returns -1.
    /// </summary>
    int FieldIndexOf(string fieldName);
    int IndexOf(string fieldName);
    bool ContainsField(string fieldName);
    void RenameField(string existingFieldName, string newFieldName);
    void RenameField(int index, string newFieldName);
    void ApplyFieldChanges();
    IField this[string fieldName] { get; }
    IField this[int index] { get; }
  }

  public delegate void FieldsCollectionChangeHandler(IFieldsCollection fields);

  public class FieldsCollectionBase<T> : Collection<T>, IFieldsCollection where T : IField
  {
    public event FieldsCollectionChangeHandler OnFieldsCollectionChange;

    /// <summary>
    /// Keys compare with InvariantCultureIgnoreCase, so "Name" and "NAME" are the same field;
    /// values are positions in the list.
    /// </summary>
    private Dictionary<string, int> _fieldIndex = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);

    public FieldsCollectionBase()
    {
    }

    /// <summary>
    /// Collection&lt;T&gt; wraps the given list rather than copying it, and InsertItem is not
    /// called for its items, so the map is built here in list order; a repeated name throws
    /// ArgumentException from Dictionary.Add.
    /// </summary>
    public FieldsCollectionBase(IList<T> list):base(list)
    {
      foreach (var f in list)
      {
        IField ix = f;
        _fieldIndex.Add(ix.FieldName, _fieldIndex.Count);
      }
    }

    public int FieldIndexOf(string fieldname)
    {
      if (ContainsField(fieldname))
      {
        return _fieldIndex[fieldname];
      }
      throw new FieldNotFoundException("Field (" + fieldname + ") not found.");
    }

    /// <summary>
    /// Same lookup as FieldIndexOf, but returns -1 for an unknown name instead of throwing.
    /// </summary>
    public int IndexOf(string fieldname)
    {
      if (ContainsField(fieldname))
      {
        return _fieldIndex[fieldname];
      }
      return -1;
    }

    /// <summary>
    /// A null name throws ArgumentNullException from the dictionary, and so do FieldIndexOf,
    /// IndexOf and the name indexer, which all call this method.
    /// </summary>
    public bool ContainsField(string fieldname)
    {
      if (_fieldIndex.ContainsKey(fieldname))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns null for an unknown name, unlike FieldIndexOf.
    /// </summary>
    public IField this[string fieldname]
    {
      get
      {
        if (ContainsField(fieldname))
        {
          return this[_fieldIndex[fieldname]];
        }
        return null;
      }
    }

    protected override void InsertItem(int index, T newItem)
    {
      // The name goes into the map first, so a duplicate throws before the list changes.
      _fieldIndex.Add(newItem.FieldName, index);
      base.InsertItem(index, newItem);
      // Appending only needs that one map entry. Inserting anywhere else shifts later positions,
      // so the whole map is rebuilt.
      if (index != this.Count - 1)
      {
        this.ReindexFieldsCollection();
      }

      this.ApplyFieldChanges();
    }

    bool ICollection<IField>.IsReadOnly
    {
      get
      {
        return false;
      }
    }

    IField IFieldsCollection.this[int index]
    {
      get { return this[index]; }
    }

    IField IFieldsCollection.this[string fieldName]
    {
      get { return this[fieldName]; }
    }

    /// <summary>
    /// The item must be a T; any other IField implementation fails the cast with
    /// InvalidCastException.
    /// </summary>
    void ICollection<IField>.Add(IField item)
    {
      base.Add((T)item);
    }

    /// <summary>
    /// Matches by name only and ignores case, so a different object with an existing name counts as
    /// contained.
    /// </summary>
    bool ICollection<IField>.Contains(IField item)
    {
      return ((IFieldsCollection)this).ContainsField(item.FieldName);
    }

    /// <summary>
    /// Copies in list order, so the caller's array needs Count free slots starting at arrayIndex.
    /// </summary>
    void ICollection<IField>.CopyTo(IField[] array, int arrayIndex)
    {
      for (var i = 0; i < Count; i++)
      {
        array[arrayIndex + i] = this[i];
      }
    }

    /// <summary>
    /// The item is read before removal so its name can be checked afterwards; later fields move
    /// down one position, which the rebuild from the list picks up.
    /// </summary>
    protected override void RemoveItem(int index)
    {
      var item = this[index];
      base.RemoveItem(index);
      if (_fieldIndex.ContainsKey(item.FieldName)) ReindexFieldsCollection();
      ApplyFieldChanges();
    }

    protected override void ClearItems()
    {
      base.ClearItems();
      _fieldIndex.Clear();
      ApplyFieldChanges();
    }

    /// <summary>
    /// Removes the stored field that has the item's name, which need not be the object passed in.
    /// The removal goes through RemoveItem, which rebuilds the map and raises the change event; the
    /// event is then raised once more here, also when no field had that name.
    /// </summary>
    bool ICollection<IField>.Remove(IField item)
    {
      if (item == null) return false;
      var existing = false;
      T i = (T)((IFieldsCollection)this)[item.FieldName];
      if (i != null)
      {
        existing = Remove(i);
      }
      if (_fieldIndex.ContainsKey(item.FieldName)) ReindexFieldsCollection();
      ApplyFieldChanges();
      return existing;
    }

    /// <summary>
    /// Renumbers every name from the current list order, used after changes that can shift
    /// positions.
    /// </summary>
    private void ReindexFieldsCollection()
    {
      _fieldIndex.Clear();
      for (int i = 0; i < Count; i++)
      {
        _fieldIndex.Add(this[i].FieldName, i);
      }
    }

    /// <summary>
    /// A subclass that overrides this replaces the event raising unless it calls the base method.
    /// </summary>
    public virtual void ApplyFieldChanges()
    {
      if (OnFieldsCollectionChange != null)
      {
        OnFieldsCollectionChange(this);
      }
    }

    System.Collections.Generic.IEnumerator<IField> IEnumerable<IField>.GetEnumerator()
    {
      return (IEnumerator<IField>)GetEnumerator();
    }

    /// <summary>
    /// The old name is looked up before anything changes, so an unknown name throws
    /// FieldNotFoundException and leaves the map and fields as they were.
    /// </summary>
    public virtual void RenameField(string existingFieldName, string newFieldName)
    {
      this.RenameField(this.FieldIndexOf(existingFieldName), newFieldName.Trim());
    }

    /// <summary>
    /// With fields "A" and "B", renaming position 1 to "a" collides with "A" when case is ignored,
    /// so Dictionary.Add throws ArgumentException and "B" goes back into the map. A rename raises
    /// no change event.
    /// </summary>
    public virtual void RenameField(int index, string newFieldName)
    {
      // Upper-casing has no effect on the lookup, because the map ignores case. The map is changed
      // before the field name; a duplicate new name throws with the old entry put back.
      var wFieldName = this[index].FieldName.ToUpperInvariant();
      _fieldIndex.Remove(wFieldName);
      try
      {
        _fieldIndex.Add(newFieldName.Trim(), index);
      }
      catch (ArgumentException)
      {
        _fieldIndex.Add(wFieldName, index);
        throw;
      }
      this[index].FieldName = newFieldName.Trim();
    }
  }
}
