/*
 * An ArrayList of ImageInfo items that also tracks the highest item id seen, so new items can be
 * given unique ids. The counter changes only through Add(ImageInfo, bool) and AddRange. Items
 * added through the inherited Add(object) leave it unchanged.
 */
using System;
using System.Collections;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Summary description for ImageInfoList.
	/// </summary>
	public class ImageInfoList: System.Collections.ArrayList 
	{
		private int iCurrentId;

		public int NextId
		{
			get {return iCurrentId + 1;}
		}
		public int LastId
		{
			get {return iCurrentId;}
		}
		
		public ImageInfoList()
		{
			iCurrentId = 0;
		}
		public ImageInfoList(int iStart)
		{
			iCurrentId =  iStart;
		}

		/// <summary>
		/// With bIncId the item gets the next id and the counter advances. Without it the item
		/// keeps its own id and the counter can only rise: counter 5 with id 9 gives 9, while id 3
		/// leaves it at 5.
		/// </summary>
		public int Add(ImageInfo obj, bool bIncId)
		{
			if(bIncId)
			{
				iCurrentId++;
				obj.Id = iCurrentId;
			}
			else
			{
				if(obj.Id > iCurrentId)
				{
					iCurrentId = obj.Id;
				}
			}
			return base.Add(obj);

		}

		/// <summary>
		/// Rescans the whole list, not just the added items. The counter becomes the largest id
		/// present, or stays where it is if it is already higher.
		/// </summary>
		public override void AddRange(System.Collections.ICollection c)
		{
			base.AddRange (c);
			foreach(ImageInfo oInfo in this)
			{
				iCurrentId = Math.Max(oInfo.Id,iCurrentId);
			}
		}

		/// <summary>
		/// Searches by Id rather than by reference, and an int argument selects this overload over
		/// ArrayList.IndexOf(object). Returns the index of the first match, or -1 if none is found.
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

		public ImageInfo GetFirstOfType(enItemType iType)
		{
			int iIndex = 0;
			bool bFound = false;
			ImageInfo oData=null;

			while(!bFound && iIndex<this.Count)
			{
				oData = (ImageInfo)this[iIndex];
				if(oData.ItemType ==iType)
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
				oData = null;
			}
			return oData;
		}

		/// <summary>
		/// Ids are kept, so the copy's counter ends at the largest copied id, not at this list's
		/// starting value.
		/// </summary>
		public ImageInfoList Copy()
		{
			ImageInfoList copy = new ImageInfoList();
			for(int iLoop=0;iLoop<this.Count;iLoop++)
			{
				copy.Add(((ImageInfo)this[iLoop]).Copy(),false);
			}
			
			return copy;
		}

		public void Scale(float fScale,float fPixelSize)
		{
			for(int iLoop=0;iLoop<this.Count;iLoop++)
			{
				((ImageInfo)this[iLoop]).Scale(fScale,fPixelSize);
			}
		}
	}
}
