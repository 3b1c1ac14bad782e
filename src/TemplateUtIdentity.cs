/*
 * Reads the required productid attribute at setup and logs an error when it is missing or empty.
 * Otherwise it stores the value along with a form that keeps only letters and digits.
 */
using System;
using System.Text;
using UnityEngine;

public class TemplateUtIdentity : TemplateBase {
    public string ProductId { get; private set; }
    public string ProductIdNormalized { get; private set; }

    public override void OnSetup(UTXmlParser.Tag tag) {
		
		Debug.Log ("IT IS START OF TemplateUtIdentity __________");

            UTXmlParser.Attribute productIdAttribute = Tag.FindAttribute("productid");
            // If the attribute is missing or empty, ProductIdNormalized is never set and stays
            // null.
            if (productIdAttribute != null) {
                ProductId = productIdAttribute.Value;
                if (string.IsNullOrEmpty(ProductId)) {
                    Debug.LogError("TemplateUtIdentity - please specify correct parameter: productid");
                }
                else {
                    // For example, "com.game-app_1" becomes "comgameapp1".
                    ProductIdNormalized = NormalizeString(ProductId);
                }
            }
            else {
                Debug.LogError("TemplateUtIdentity - parameter reqired: productid");
            }
	}

    private string NormalizeString(string source) {
        if (!String.IsNullOrEmpty(source)) {
            var sb = new StringBuilder();
            foreach (var c in source) {
                // Char.IsLetterOrDigit is Unicode-aware, so letters from any script are kept,
                // while punctuation, spaces and symbols are dropped.
                if (Char.IsLetterOrDigit(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }
        return String.Empty;
    }
}
