// Stand-in for the maker's general library Dorlevel (DeepCopyUtils): a deep copy through binary serialisation.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dorlevel
{
	public static class DeepCopyUtils
	{
		public static T DeepCopy<T>(this T source)
		{
			if (source == null)
			{
				return default(T);
			}
			var formatter = new BinaryFormatter();
			using (var stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}
	}
}
