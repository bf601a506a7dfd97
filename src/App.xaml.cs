using System.Windows;

namespace Calleren.Tasks {
    public partial class App : Application {
    }
}
