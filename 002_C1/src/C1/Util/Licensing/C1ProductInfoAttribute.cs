using System;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Carries the product code and product identifier of a component.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	internal class C1ProductInfoAttribute : Attribute
	{
		/// <summary>
		/// Both values are stored as given; null is accepted.
		/// </summary>
		private string _productCode;
		private string _productGUID;

		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		public string ProductCode
		{
			get { return _productCode; }
		}

		public string ProductGUID
		{
			get { return _productGUID; }
		}
	}
}
