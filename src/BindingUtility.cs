/*
 * Wires an ObservableCollection to a ListControl so that item views are created and destroyed as
 * entries are added, removed or cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class BindingUtility
{
	public BindingUtility()
	{
	}

	public static void BindCollection<CollectionKeyType, ModelType, ViewType>(
		ObservableCollection<CollectionKeyType, ModelType> presenterCollection, ListControl viewList)
		where ModelType : BaseModel
		where ViewType : BaseItemView
	{
		// A total change clears every ViewType item and recreates one per entry still in the
		// collection. ObservableCollection.Clear empties its map first, so after Clear none are
		// recreated.
		presenterCollection.OnItemTotalChanged += () =>
		{
			viewList.Clear<ViewType>();

			// Add(Create) All Items 
			presenterCollection.Visit((CollectionKeyType key, ModelType value) =>
			{
				viewList.Add<ViewType, ModelType>(key, value);
				return true;
			});
		};

		presenterCollection.OnItemAdded += (CollectionKeyType key, ModelType value) =>
		{
			viewList.Add<ViewType, ModelType>(key, value);
		};

		presenterCollection.OnItemRemoved += (CollectionKeyType key) =>
		{
			viewList.Remove<ViewType>(key);
		};
	}
}
