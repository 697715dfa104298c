/*
 * Lets the rows of a ListView bound to an ObservableCollection be dragged onto one another. Pressing
 * the left button on a row and moving past the system drag distance starts a move drag of that row's
 * item; dropping it on another row of the same ListView raises ProcessDrop, and the Effects that the
 * handler sets go back to the drop. A drop outside the rows, or on the dragged row itself, raises
 * nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPF.ObneTia.Controls.Utilities;

namespace WPF.ObneTia.ServiceProviders.UI
{
	public class ListViewDragDropManager<ItemType> where ItemType : class
	{
		#region Data

		readonly ListView listView;
		Point dragStartPoint;
		/// <summary>
		/// The row last pressed, or -1 when the press was not on a row or its drag has started.
		/// </summary>
		int dragIndex = -1;

		#endregion // Data

		#region Constructor

		public ListViewDragDropManager(ListView listView)
		{
			this.listView = listView;
			this.listView.AllowDrop = true;
			this.listView.PreviewMouseLeftButtonDown += this.listView_PreviewMouseLeftButtonDown;
			this.listView.PreviewMouseMove += this.listView_PreviewMouseMove;
			this.listView.Drop += this.listView_Drop;
		}

		#endregion // Constructor

		#region ProcessDrop

		/// <summary>
		/// Raised when an item is dropped on another row of the ListView.
		/// </summary>
		public event EventHandler<ProcessDropEventArgs<ItemType>> ProcessDrop;

		#endregion // ProcessDrop

		#region Event Handlers

		void listView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.dragIndex = this.IndexUnderDragCursor();
			this.dragStartPoint = MouseUtilities.GetMousePosition(this.listView);
		}

		void listView_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (this.dragIndex < 0 || e.LeftButton != MouseButtonState.Pressed)
				return;

			Vector moved = MouseUtilities.GetMousePosition(this.listView) - this.dragStartPoint;
			if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
				Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
				return;

			ItemType item = this.listView.Items[this.dragIndex] as ItemType;
			this.dragIndex = -1;
			if (item != null)
				DragDrop.DoDragDrop(this.listView, item, DragDropEffects.Move);
		}

		void listView_Drop(object sender, DragEventArgs e)
		{
			// Only an item of this ListView counts; anything else dragged in is no move.
			ItemType item = e.Data.GetData(typeof(ItemType)) as ItemType;
			int oldIndex = item == null ? -1 : this.listView.Items.IndexOf(item);
			int newIndex = this.IndexUnderDragCursor();
			if (oldIndex < 0 || newIndex < 0 || newIndex == oldIndex)
			{
				e.Effects = DragDropEffects.None;
				return;
			}

			ProcessDropEventArgs<ItemType> args = new ProcessDropEventArgs<ItemType>(
				this.listView.ItemsSource as ObservableCollection<ItemType>,
				item,
				oldIndex,
				newIndex,
				e.AllowedEffects);

			EventHandler<ProcessDropEventArgs<ItemType>> handler = this.ProcessDrop;
			if (handler != null)
				handler(this, args);

			e.Effects = args.Effects;
			e.Handled = true;
		}

		#endregion // Event Handlers

		#region Private Helpers

		/// <summary>
		/// The index of the row under the pointer, or -1. Mouse.GetPosition is unreliable during a
		/// drag, so the pointer is read through MouseUtilities.
		/// </summary>
		int IndexUnderDragCursor()
		{
			for (int i = 0; i < this.listView.Items.Count; ++i)
			{
				ListViewItem row = this.listView.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
				if (row != null && new Rect(row.RenderSize).Contains(MouseUtilities.GetMousePosition(row)))
					return i;
			}
			return -1;
		}

		#endregion // Private Helpers
	}
}
