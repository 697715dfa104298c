/*
 * Carries the details of a drop into an ItemsControl bound to an ObservableCollection: the target
 * collection, the dropped item, its old and new indexes, and the allowed effects. All values
 * except Effects are fixed by the internal constructor, so only code in this assembly creates
 * instances. Handlers read the values and set Effects to report the outcome.
 */
using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

namespace WPF.ObneTia.ServiceProviders.UI
{
	/// <summary>
	/// The class constraint restricts ItemType to reference types, so DataItem can be null.
	/// </summary>
	public class ProcessDropEventArgs<ItemType> : EventArgs
		where ItemType : class
	{
		#region Data

		ObservableCollection<ItemType> itemsSource;
		ItemType dataItem;
		int oldIndex;
		int newIndex;
		/// <summary>
		/// Both start as None. The constructor overwrites allowedEffects, while effects stays None
		/// until a handler assigns it.
		/// </summary>
		DragDropEffects allowedEffects = DragDropEffects.None;
		DragDropEffects effects = DragDropEffects.None;

		#endregion // Data

		#region Constructor

		/// <summary>
		/// Every value except Effects is set here once and has no setter afterwards.
		/// </summary>
		internal ProcessDropEventArgs( 
			ObservableCollection<ItemType> itemsSource, 
			ItemType dataItem, 
			int oldIndex, 
			int newIndex, 
			DragDropEffects allowedEffects)
		{
			this.itemsSource = itemsSource;
			this.dataItem = dataItem;
			this.oldIndex = oldIndex;
			this.newIndex = newIndex;
			this.allowedEffects = allowedEffects;
		}

		#endregion // Constructor

		#region Public Properties

		/// <summary>
		/// The ItemsSource of the control on which the drop occurred.
		/// </summary>
		public ObservableCollection<ItemType> ItemsSource 
		{
			get { return this.itemsSource; }
		}


		/// <summary>
		/// The data item that was dropped on the new ItemsControl.
		/// </summary>
		public ItemType DataItem 
		{ 
			get { return this.dataItem; } 
		}
		
		/// <summary>
		/// The index of the item being dropped in the original ItemsControl.  
		/// This is -1 if the item is being dropped in a different ItemsControl.
		/// </summary>
		public int OldIndex 
		{
			get { return this.oldIndex; }
		}

		/// <summary>
		/// The target index of the item being dropped in the new ItemsControl.
		/// </summary>
		public int NewIndex 
		{ 
			get { return this.newIndex; } 
		}

		/// <summary>
		/// The drag drop effects that are allowed.
		/// </summary>
		public DragDropEffects AllowedEffects
		{
			get { return this.allowedEffects; }
		}

		/// <summary>
		/// Gets or sets the drop effect that has been selected to
		/// occur if the drop operation completes in its entirety.
		/// </summary>
		public DragDropEffects Effects
		{
			get { return this.effects; }
			// The only writable member. A value outside AllowedEffects is stored as given, because
			// nothing here checks it.
			set { this.effects = value; }
		}

		#endregion // Public Properties
	}

}
