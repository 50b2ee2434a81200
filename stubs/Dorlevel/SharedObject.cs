// Stand-in for the maker's general library Dorlevel (SharedObject): a box for one value that several owners share.
// A SharedObject made from another SharedObject is an alias: it reads and writes the value of that source.

namespace Dorlevel
{
	public class SharedObject<T>
	{
		private T _value;
		private readonly SharedObject<T> _source;

		/// <summary>An empty box (the default value of T).</summary>
		public SharedObject()
		{
		}

		/// <summary>A box that holds value.</summary>
		public SharedObject(T value)
		{
			_value = value;
		}

		/// <summary>An alias of source: reads and writes go to the box that source stands for.</summary>
		public SharedObject(SharedObject<T> source)
		{
			_source = source == null ? null : source.FixedObject;
		}

		public T Value
		{
			get { return _source != null ? _source.Value : _value; }
			set
			{
				if (_source != null)
				{
					_source.Value = value;
				}
				else
				{
					_value = value;
				}
			}
		}

		/// <summary>The box that stores the value: the end of the alias chain, or this one.</summary>
		public SharedObject<T> FixedObject
		{
			get { return _source != null ? _source.FixedObject : this; }
		}
	}
}
