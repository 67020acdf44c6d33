/*
 * A two-property Newtonsoft.Json data class that holds Meta and a single KullaniciAdi string, each
 * left out of the JSON when null.
 */
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Enums;
using Newtonsoft.Json;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
	public class DocumentLockingSelectedUser
	{
	    /// <summary>
	    /// Kaydın META bilgisi.
	    /// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Meta Meta {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string KullaniciAdi {get; set;}
	}
}
