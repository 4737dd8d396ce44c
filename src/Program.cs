using System.Threading.Tasks;

namespace InteropWord
{
    public class Program
    {
        // Arguments: the contract template, the PDF to write and the student's JSON text.
        static async Task<int> Main(string[] args)
        {
            return await new Word().ReplaceExport(args[0], args[1], args[2]);
        }
    }
}
