/*
 * Contract for being told whether a named product's purchase succeeded.
 */
using UnityEngine;

public interface IIAPPurchaseCallback {
	void IAPPurchaseFinished (string productName, bool bSuccess);
}
