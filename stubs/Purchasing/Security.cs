// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): accepts only receipts the local store issued.
using System;

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	/// <summary>No store keys on this machine.</summary>
	public static class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	/// <summary>No store keys on this machine.</summary>
	public static class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		/// <summary>Returns the receipt's entry when the local store issued it; throws otherwise.</summary>
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			IPurchaseReceipt issued = LocalStore.FindIssued(unityIAPReceipt);
			if (issued == null)
			{
				throw new IAPSecurityException("Receipt was not issued by this store");
			}
			return new[] { issued };
		}
	}
}
