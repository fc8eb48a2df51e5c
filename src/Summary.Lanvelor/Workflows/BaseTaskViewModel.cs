// BaseTaskViewModel
namespace Summary.Lanvelor.Workflows
{
    // BaseTaskViewModel
    public class BaseTaskViewModel
    {
        // UserName
        public string UserName { get; set; }
        // Password
        public string Password { get; set; }
        // DbName
        public string DbName { get; set; }
    }
}
