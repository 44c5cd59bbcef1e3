// Stand-in for the control maker's licence validator C1.Util.Licensing.d (its method c(object)),
// written from its one caller, HoverHintProvider.ValidateLicense, and compiled into the
// C1.Win.C1InputPanel assembly (002_C1). It holds no key and no validation: it always refuses.
using System.ComponentModel;

namespace C1.Util.Licensing
{
	internal static class d
	{
		/// <summary>
		/// Refuses the licence of the given instance, always.
		/// </summary>
		internal static void c(object instance)
		{
			throw new LicenseException(instance == null ? null : instance.GetType(), instance);
		}
	}
}
