/*
 * Base class for objects that save themselves as a whole object graph with BinaryFormatter and can
 * copy simple values from another object by reflection. Save and Load resolve paths the same way,
 * so a file should be read back with the StorePathType it was written with.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Reflection;


namespace LazyTest.Model
{
	[Serializable]
	public class StoreModelBase
	{
		/// <summary>
		/// Copies each public value-type or string property from the public property of src with
		/// the same name and leaves collections and other references alone. Each matched pair needs
		/// compatible types and a setter, or SetValue throws.
		/// </summary>
		public void SurfaceCopyFrom(object src)
		{
			//列出自身的属性
			PropertyInfo[] myPrpts = this.GetType().GetProperties();//反射出自身的属性列表
			PropertyInfo[] srcPrpts = src.GetType().GetProperties();//反射出源对象src的属性列表

			//依次循环每一个属性
			foreach (PropertyInfo tarPrpt in myPrpts)
			{
				//仅拷贝值类型和字符串，但是并不拷贝集合
				if (tarPrpt.PropertyType.IsValueType || tarPrpt.PropertyType == typeof(string))

					//通过Name比较相同的Property，取得其值
					if (srcPrpts.Any(p => p.Name == tarPrpt.Name))
					{
						PropertyInfo matchedPrpt = srcPrpts.First(p => p.Name == tarPrpt.Name);

						//将其值设置到当前对象的属性中
						tarPrpt.SetValue(this, matchedPrpt.GetValue(src, null), null);
					}

			}
		}


		public virtual void Save(string fileName,StorePathType storePathType= StorePathType.RelativeToCurrentExe)
		{
			if (storePathType == StorePathType.RelativeToCurrentExe)
			{
				string exePath = Path.GetDirectoryName(Application.ExecutablePath);
				// If fileName is already rooted, Path.Combine returns it unchanged.
				fileName = Path.Combine(exePath, fileName);
			}
			Stream s = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(s, this);
			}
			finally
			{
				s.Close();
			}
		}
		public static T Load<T>(string fileName, StorePathType storePathType = StorePathType.RelativeToCurrentExe)
		{
			if (storePathType == StorePathType.RelativeToCurrentExe)
			{
				string exePath = Path.GetDirectoryName(Application.ExecutablePath);
				fileName = Path.Combine(exePath, fileName);
			}
			Stream s=null;
			try
			{
				s = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None);

				BinaryFormatter bf = new BinaryFormatter();
				T pt = (T)bf.Deserialize(s);
				s.Close();
				return pt;
			}
			catch (Exception)
			{
				// Any failure, such as a missing file or data that is not a T, returns default(T)
				// instead of throwing.
				return default(T);
			}
			finally
			{
				if (s != null)
				{
					s.Close();
				}
			}
		}
	}
}
