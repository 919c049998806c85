/*
 * Contract shared by paper parts and questions: order, label, identity.
 */
using System;

namespace LazyTest.Model
{
	public interface IPaperItem
		{
			int OrderNo { get; set; }
			string DisplayName { get; }
			Guid UID { get; }
		}
} 
