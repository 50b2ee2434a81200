/*
 * Material rows looked up by MaterialTableType. GetRow returns the first row of that type, or null
 * when none matches, so a later row with a duplicate type cannot be reached through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.Applications.FutonKago.Data
{
	/// <summary>材料表</summary>
	public class MaterialTable : List<MaterialTableRow>
	{
		public MaterialTableRow GetRow(MaterialTableType type)
		{
			return this.FirstOrDefault(r => r.Type == type);
		}
	}

	/// <summary>材料表の行</summary>
	public class MaterialTableRow
	{
		public MaterialTableRow(MaterialTableType type)
		{
			Type = type;
		}

		/// <summary>
		/// Fixed at construction; the other cells are free strings.
		/// </summary>
		public MaterialTableType Type { get; }
		public string TypeName { get; set; }
		public string Standard { get; set; }
		public string Unit { get; set; }
		public string Number { get; set; }
		public string Note { get; set; }
	}
}
