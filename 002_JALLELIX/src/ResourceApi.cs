/*
 * Fetches the resource URL list for this build by formatting JallelixProperty.AppVersion into the
 * path, and reads the reply as ResourceUrlList.
 */
using System;

namespace JALLELIX
{	
	// リソースデータAPI部
	public class ResourceApi : NetworkApi
	{
		// リソースデータ取得
		protected const string GET_RESOURCE_LIST = "/resources/urls/{0}";

        public ApiRequest<Api.Response.ResourceUrlList> GetResourceList()
        {
            string url = String.Format(GET_RESOURCE_LIST, JallelixProperty.AppVersion);
            return GetRequest<Api.Response.ResourceUrlList>(url, null);
        }
	}
}
