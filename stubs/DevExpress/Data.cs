// Stand-in for the commercial suite's unbound data source (DevExpress.Data; can't be had here): a row count and
// a list of properties; cell values come from the ValueNeeded event and edits go out through ValuePushed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DevExpress.Data
{
	public class UnboundSourceProperty
	{
		public string Name { get; set; }
		public Type PropertyType { get; set; } = typeof(object);
	}

	public class UnboundSourcePropertyCollection : Collection<UnboundSourceProperty>
	{
		internal event EventHandler Changed;

		public void ClearAndAddRange(IEnumerable<UnboundSourceProperty> properties)
		{
			Items.Clear();
			foreach (UnboundSourceProperty property in properties)
				Items.Add(property);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		internal int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
				if (this[i].Name == name)
					return i;
			return -1;
		}

		protected override void InsertItem(int index, UnboundSourceProperty item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
	}

	public class UnboundSourceValueNeededEventArgs : EventArgs
	{
		internal UnboundSourceValueNeededEventArgs(int row, int propertyIndex, string propertyName)
		{
			RowIndex = row;
			PropertyIndex = propertyIndex;
			PropertyName = propertyName;
		}

		public int RowIndex { get; }
		public int PropertyIndex { get; }
		public string PropertyName { get; }
		public object Value { get; set; }
	}

	public class UnboundSourceValuePushedEventArgs : EventArgs
	{
		internal UnboundSourceValuePushedEventArgs(int row, int propertyIndex, string propertyName, object value)
		{
			RowIndex = row;
			PropertyIndex = propertyIndex;
			PropertyName = propertyName;
			Value = value;
		}

		public int RowIndex { get; }
		public int PropertyIndex { get; }
		public string PropertyName { get; }
		public object Value { get; }
	}

	/// <summary>Rows without storage: a view asks for each value when it shows a cell.</summary>
	public class UnboundSource : Component, ISupportInitialize
	{
		public UnboundSource(IContainer container)
		{
			container?.Add(this);
			Properties.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
		}

		public UnboundSourcePropertyCollection Properties { get; } = new UnboundSourcePropertyCollection();
		public int Count { get; private set; }
		public event EventHandler<UnboundSourceValueNeededEventArgs> ValueNeeded;
		public event EventHandler<UnboundSourceValuePushedEventArgs> ValuePushed;
		internal event EventHandler Changed;

		public void SetRowCount(int count)
		{
			Count = Math.Max(0, count);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		internal object GetValue(int row, string propertyName)
		{
			var e = new UnboundSourceValueNeededEventArgs(row, Properties.IndexOf(propertyName), propertyName);
			ValueNeeded?.Invoke(this, e);
			return e.Value;
		}

		internal void SetValue(int row, string propertyName, object value)
		{
			int index = Properties.IndexOf(propertyName);
			Type type = index < 0 ? typeof(object) : Properties[index].PropertyType;
			if (value != null && type != typeof(object) && !type.IsInstanceOfType(value))
				value = Convert.ChangeType(value, type);
			ValuePushed?.Invoke(this, new UnboundSourceValuePushedEventArgs(row, index, propertyName, value));
		}

		public void BeginInit() { }
		public void EndInit() { Changed?.Invoke(this, EventArgs.Empty); }
	}
}
