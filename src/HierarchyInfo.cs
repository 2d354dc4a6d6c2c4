/*
 * Holds a named, ordered list of geography levels; the name and the list start empty rather than
 * null.
 */
using System.Collections.Generic;

namespace dalraRa.Common
{
	public class HierarchyInfo
	{
		public HierarchyInfo()
		{
			Hierarchy = new List<StandardGeographyLevel>();
			Name = string.Empty;
		}

		public string Name { get; set; }
		public List<StandardGeographyLevel> Hierarchy { get; set; }
	}
}
