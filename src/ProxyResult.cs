/*
 * Row shape for the results grid, filled in by GUIManager.AddResultToDataGrid.
 */
namespace Proxy_Checker
{
    public class ProxyResult
    {
        public int ID { get; set; }
        public string Proxy { get; set; }
        public string PassOrFail { get; set; }
        public string ConnectionTime { get; set; }        
    }
}
