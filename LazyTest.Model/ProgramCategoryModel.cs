/*
 * A tree of program categories in which each node holds its own programs and its child categories.
 * Every lookup searches the node's own programs first, then recurses into the children in list
 * order, so the first match found depth-first wins and a miss returns null. The constructor
 * creates both lists and gives each node a fresh UID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LazyTest.Model
{
	[Serializable]
	[DataContract]
	public class ProgramCategoryModel
	{
		public ProgramCategoryModel()
		{
			
			this.Children = new List<ProgramCategoryModel>();
			this.Programs = new List<ProgramModel>();
			this.UID = Guid.NewGuid();
		}
		[DataMember]
		public int Level { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public Guid UID { get; set; }
		[DataMember]
		public List<ProgramCategoryModel> Children { get; set; }
		[DataMember]
		public List<ProgramModel> Programs { get; set; }
		/// <summary>
		/// Collects CourseUID values, keeping first-seen order; e.g. own courses [A, B] and a child
		/// with [B, C] give [A, B, C].
		/// </summary>
		public List<Guid> GetCourseUIDs()
		{
			List<Guid> uids = new List<Guid>();
			foreach (ProgramModel pm in Programs)
			{
				foreach (LTCourseModel c in pm.Courses)
				{
					if (!uids.Contains(c.CourseUID))
					{
						uids.Add(c.CourseUID);
					}
				}
			}
			foreach (ProgramCategoryModel pcm in Children)
			{
				// Distinct after each Concat keeps the list unique across children, not only
				// within one node.
				uids = uids.Concat(pcm.GetCourseUIDs()).Distinct().ToList();
			}

			return uids;
		}
		public ProgramModel GetProgram(Guid uid)
		{
			ProgramModel pmRtn = null;

			foreach (ProgramModel pm in Programs)
			{
				if (pm.UID == uid)
				{
					return pm;
				}

			}
			foreach (ProgramCategoryModel pcm in Children)
			{
				pmRtn = pcm.GetProgram(uid);
				if (pmRtn != null)
				{
					return pmRtn;
				}

			}
			return pmRtn;
		}
		/// <summary>
		/// Matches on the course's UID rather than CourseUID and returns "ProgramName-CourseName",
		/// e.g. "P1-C1".
		/// </summary>
		public string GetCourseProgramNameByCourseUID(Guid guid)
		{
			string sRtn = null;
			foreach (ProgramModel pm in Programs)
			{
				foreach (LTCourseModel c in pm.Courses)
				{
					if (c.UID == guid)
					{
						return pm.Name + "-" + c.Name;
					}
				}
			}
			foreach (ProgramCategoryModel pcm in Children)
			{
				sRtn = pcm.GetCourseProgramNameByCourseUID(guid);
				if (sRtn != null)
				{
					return sRtn;
				}
			}

			return sRtn;
		}
		public LTCourseModel GetCourseByUID(Guid guid)
		{
			LTCourseModel m = null;
			
			foreach (ProgramModel pm in Programs)
			{
				foreach (LTCourseModel c in pm.Courses)
				{
					if (c.UID == guid)
					{
						return c;
					}
				}
			}
			foreach (ProgramCategoryModel pcm in Children)
			{
				m = pcm.GetCourseByUID(guid);
				if (m != null)
				{
					return m;
				}
			}

			return m;
		}
	}
}
