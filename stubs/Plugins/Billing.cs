// Stand-in for the in-app store plug-in (OpenIAB / Soomla store, global namespace): there is no
// store here, so each purchase is logged and answered unpaid, through the failure callback. Only a
// test's own in-process call (SetPaidForTest, visible to the test assembly alone) makes it answer paid.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("tests")]

public static class Billing
{
	private const int Unpaid = 1;

	private static bool sPaid;

	public static void Purchase(string productId, Action<string> onPaid, Action<int, string> onFailed)
	{
		Debug.Log("Billing.Purchase " + productId + ": " + (sPaid ? "paid" : "unpaid"));
		if (sPaid)
			onPaid(productId);
		else
			onFailed(Unpaid, "unpaid");
	}

	internal static void SetPaidForTest(bool paid)
	{
		sPaid = paid;
	}
}
