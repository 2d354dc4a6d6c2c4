/*
 * Calls the remote BAOReport SOAP service to list dataset names. Datasets checks the calling
 * assembly's license, builds one shared client on first use and returns that client's GetDatasets
 * reply. GetDatasets invokes through the shared client, so it depends on Datasets having created
 * it first.
 */
using System;
using System.Reflection;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using BAShared;

namespace dalraRa.BAOClient {

  [WebServiceBinding(Name="BAOReportSoapBinding",Namespace="http://www.vendor.example/schemas/ArcGIS/9.3")]
  public class GetBAODatasetsHelper : SoapHttpClientProtocol {

    public GetBAODatasetsHelper() {
      // The address is read from Bao.Domain once per instance, and the shared instance is built
      // only once.
      this.Url = "http://" + Bao.Domain + "/services/BAOReport";
    }

    public static string[] Datasets {
      get {
        // Check license
        BaoAccount.CheckCaller(Assembly.GetCallingAssembly());

        try {
          if (s_instance == null) {
            s_instance = new GetBAODatasetsHelper();
          }
          return s_instance.GetDatasets();
        }
        catch (SoapException soapEx) {
          // SOAP faults reach callers as BaoResponseException, carrying the fault message, the
          // method that raised it, the service URL and the fault itself.
          throw new BaoResponseException(soapEx.Message, 0, soapEx.TargetSite.ToString(), s_instance.Url, String.Empty, soapEx);
        }
      }
    }

    [SoapDocumentMethod("", RequestNamespace="http://www.vendor.example/schemas/ArcGIS/9.3", ResponseNamespace="http://www.vendor.example/schemas/ArcGIS/9.3", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: XmlArrayItem("String", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    [return: XmlArray("Result", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string[] GetDatasets() {
      object[] results = s_instance.Invoke("GetDatasets", new object[0]);
      // With the wrapped literal style, the Result array comes back as the first element of the
      // reply.
      return (string[])(results[0]);
    }

    private static GetBAODatasetsHelper s_instance;
  }
}
