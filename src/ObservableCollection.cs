/*
 * A keyed dictionary that raises an event after each add, remove or clear, so listeners such as
 * BindingUtility can mirror its contents.
 */
using System;
using System.Collections.Generic;

public delegate bool VisitHandle<KeyType, ValueType>(KeyType key, ValueType value);

public class ObservableCollection<KeyType, ValueType>
{
	public Action<KeyType, ValueType> OnItemAdded;
	public Action<KeyType> OnItemRemoved;
	public Action OnItemTotalChanged;

	private Dictionary<KeyType, ValueType> _ItemMap = new Dictionary<KeyType,ValueType>();

	public ObservableCollection()
	{
	}

	public void Add(KeyType key, ValueType element)
	{
		// Dictionary.Add throws on a duplicate key, so OnItemAdded isn't raised for it.
		_ItemMap.Add(key, element);

		if (OnItemAdded != null) {
			OnItemAdded(key, element);
		}
	}

	public void Remove(KeyType key)
	{
		// OnItemRemoved is raised even when the key was absent.
		_ItemMap.Remove(key);
		if (OnItemRemoved != null) {
			OnItemRemoved(key);
		}
	}

	public ValueType Get(KeyType key)
	{
		ValueType value;
		if (_ItemMap.TryGetValue(key, out value)) {
			return value;
		}

		return default(ValueType);
	}

	public int Count
	{
		get{ return _ItemMap.Count; }
	}

	public void Clear()
	{
		_ItemMap.Clear();

		if (OnItemTotalChanged != null) {
			OnItemTotalChanged();
		}
	}
		
	/// <summary>
	/// Visiting stops as soon as the callback returns false; the order follows the dictionary's
	/// enumeration, which isn't guaranteed.
	/// </summary>
	public void Visit(VisitHandle<KeyType, ValueType> callback)
	{
		foreach (System.Collections.Generic.KeyValuePair<KeyType, ValueType> keyValuePair in _ItemMap) {
			if (!callback(keyValuePair.Key, keyValuePair.Value)) {
				break;
			}
		}
	}

	public bool ContainsKey(KeyType key)
	{
		return _ItemMap.ContainsKey(key);
	}
}
