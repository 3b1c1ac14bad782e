// Stand-in for the App42 SDK's Storage response (com.shephertz.app42.paas.sdk.csharp.storage): the
// documents a storage call inserted, found or updated.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public class Storage
	{
		readonly IList<JSONDocument> documents = new List<JSONDocument>();

		internal Storage(List<JsonObject> items)
		{
			foreach (var item in items)
				documents.Add(new JSONDocument((string)item["docId"], item["jsonDoc"].ToJsonString()));
		}

		public IList<JSONDocument> GetJsonDocList()
		{
			return documents;
		}

		public class JSONDocument
		{
			readonly string docId;
			readonly string jsonDoc;

			internal JSONDocument(string docId, string jsonDoc)
			{
				this.docId = docId;
				this.jsonDoc = jsonDoc;
			}

			/// <summary>The document as JSON text.</summary>
			public string GetJsonDoc()
			{
				return jsonDoc;
			}

			public string GetDocId()
			{
				return docId;
			}
		}
	}
}
