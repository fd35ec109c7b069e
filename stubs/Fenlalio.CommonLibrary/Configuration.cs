// Stand-in for the maker's common library (Fenlalio.CommonLibrary), which no registry serves:
// only the members that the Translator tools call. The client stands in for the configuration
// server: it reads the node's deployed applications from the XML file that the appSetting
// DeployedApplicationsFilePath names.
namespace Fenlalio.CommonLibrary.Services.Contracts.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Xml.Serialization;

    using Fenlalio.CommonLibrary.BusinessTransactions;
    using Fenlalio.CommonLibrary.Collections;

    public class GetDeployedApplicationInfoQueryResultSetDataContract
    {
        public string IpAddress { get; set; }

        public string ClusterName { get; set; }

        public bool IsFrontEndApplication { get; set; }
    }

    public class GetDeployedApplicationInfoRequestMessage
    {
        public GetDeployedApplicationInfoRequestMessage(BusinessTransaction businessTransaction)
        {
        }
    }

    public class GetDeployedApplicationInfoResponseMessage
    {
        public PagedList<GetDeployedApplicationInfoQueryResultSetDataContract> QueryResult { get; set; }
    }

    public class ConfigurationServiceClient : IDisposable
    {
        public GetDeployedApplicationInfoResponseMessage GetDeployedApplicationInfo(GetDeployedApplicationInfoRequestMessage request)
        {
            GetDeployedApplicationInfoResponseMessage response = new GetDeployedApplicationInfoResponseMessage();
            response.QueryResult = new PagedList<GetDeployedApplicationInfoQueryResultSetDataContract>();

            using (StreamReader reader = new StreamReader(ConfigurationManager.AppSettings["DeployedApplicationsFilePath"]))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<GetDeployedApplicationInfoQueryResultSetDataContract>));
                foreach (GetDeployedApplicationInfoQueryResultSetDataContract application in (List<GetDeployedApplicationInfoQueryResultSetDataContract>)serializer.Deserialize(reader))
                {
                    response.QueryResult.Add(application);
                }
            }

            return response;
        }

        public void Dispose()
        {
        }
    }
}
