using System;
using System.ComponentModel;

namespace TalroRix
{
	///<summary>Licence provider of the <b>TalroRix</b> controls.  It grants no licence.</summary>
	public class TalroRixLicenseProvider : LicenseProvider
	{
		///<summary>Returns no licence; throws LicenseException when asked to.</summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
			{
				throw new LicenseException(type);
			}
			return null;
		}
	}
}
