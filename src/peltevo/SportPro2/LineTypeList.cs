/*
 * An ArrayList of LineTypeInfo items with lookup by id, filtering by base type and a deep copy.
 * The foreach loops cast each item to LineTypeInfo, so an item of any other type makes them throw.
 */
using System;
using System.Collections;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Summary description for LineTypeList.
	/// </summary>
	public class LineTypeList: ArrayList
	{
	
		public LineTypeList()
		{
			
		}
		/// <summary>
		/// Linear search by Id that returns the index of the first match, or -1. An int argument
		/// selects this overload over ArrayList.IndexOf(object).
		/// </summary>
		public int IndexOf(int iItemId)
		{
			int iIndex = 0;
			bool bFound = false;
			while(!bFound && iIndex<this.Count)
			{
				ImageInfo oData = (ImageInfo)this[iIndex];
				if(oData.Id == iItemId)
				{
					bFound = true;
				}
				else
				{
					iIndex ++;
				}
			}
			if(!bFound)
			{
				iIndex = -1;
			}
			
			return iIndex;
		}

		/// <summary>
		/// Returns a new list, in the original order, holding the same instances rather than
		/// copies.
		/// </summary>
		public ArrayList GetByBaseType(enBaseLineType iBase)
		{
			ArrayList alRet = new ArrayList();
			foreach(LineTypeInfo oInfoLine in this)
			{
				if(oInfoLine.BaseType == iBase)
				{
					alRet.Add(oInfoLine);
				}
			}
			return alRet;
		}

		public LineTypeList Copy()
		{
			LineTypeList copy = new LineTypeList();
			foreach(LineTypeInfo oInfo in this)
			{
				copy.Add(oInfo.Copy());
			}
			return copy;
		}

	}
}
