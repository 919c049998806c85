/*
 * Builds a copy of a database Program: it copies the UID, trims the name and wraps each related
 * LazyTestCourse in an LTCourseModel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LazyTest.Db;

namespace LazyTest.Model
{
	[Serializable]
	[DataContract]
	public class ProgramModel
	{
		public ProgramModel(Program program)
		{
			
			this.Courses = new List<LTCourseModel>();
			// Throws if program.Name is null.
			this.Name = program.Name.Trim();
			this.UID = program.UID;
			foreach (LazyTestCourse ltc in program.LazyTestCourse)
			{
				this.Courses.Add(new LTCourseModel(ltc));
			}
		}
		[DataMember]
		public Guid UID { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public List<LTCourseModel> Courses { get; set; }
	}
}
