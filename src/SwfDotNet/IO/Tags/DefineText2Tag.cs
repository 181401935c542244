using SwfDotNet.IO.Tags.Interfaces;
using SwfDotNet.IO.Utils;
using SwfDotNet.IO.Tags.Types;

namespace SwfDotNet.IO.Tags
{
	/// <summary>
	/// An alternative Text Tag.
	/// </summary>
	public class DefineText2Tag:DefineText
	{
		#region constructors

		/// <summary>
		/// Creates a blank tag just with the tagId
		/// </summary>
		public DefineText2Tag() : base()
		{
			// Init runs before the tag code is set, so this tag code is the one that remains.
			Init();
			this._tagCode=(int)TagCodeEnum.DefineText2;
		}


		#endregion

		#region override methods
		/// <summary>
		/// Returns the Intance Tag name
		/// </summary>
		protected override string TagName
		{
			get
				{       								    
					return "DefineText2Tag";
				}
		}

		/// <summary>
		/// This variant reports 3 as its version number.
		/// </summary>
		protected override int VersionCompatibility 
		{
			get { return 3; }
		}
		#endregion
	}
}
