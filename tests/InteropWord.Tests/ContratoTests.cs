/*
 * Runs the job end to end on shipped templates and checks the exported PDF's text. Gerar writes to
 * a uniquely named temporary PDF, reads it back and rebuilds the text from the lines Pdf.Escrever
 * emits as "(text) Tj". Each test passes a student JSON and asserts on totals, installment rows,
 * the address and document lines, and the exemption wording.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace InteropWord.Tests
{
    public class ContratoTests
    {
        /// <summary>
        /// Shared installment fields: ten monthly payments of 500 plus a 100 inscription and a 200
        /// matrícula, each with its own due date.
        /// </summary>
        const String Parcelas = "\"NumeroParcelas\":10,\"ValorMensalidade\":500,\"ValorInscricao\":100,\"DataVencimentoInscricao\":\"2027-01-10\"," +
                                "\"ValorMatricula\":200,\"DataPrimeiroVencimento\":\"2027-01-31\"";

        // Runs the job on a shipped template and returns the PDF's text, a line per text line.
        static async Task<String> Gerar(String modelo, String alunoJson)
        {
            // A fresh Guid per call keeps runs from overwriting each other's output file.
            String pdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            try
            {
                Assert.Equal(0, await new Word().ReplaceExport(Path.Combine(AppContext.BaseDirectory, "Modelos", modelo), pdf, alunoJson));
                String conteudo = Encoding.Latin1.GetString(File.ReadAllBytes(pdf));
                // Reading as Latin-1 mirrors how Pdf.Escrever encodes the file, and undoing the
                // backslash escapes restores any "\", "(" or ")" in a line.
                return String.Join("\n", Regex.Matches(conteudo, @"^\((.*)\) Tj", RegexOptions.Multiline)
                                          .Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")));
            }
            finally
            {
                File.Delete(pdf);
            }
        }

        [Fact]
        public async Task ContratoNacional()
        {
            String texto = await Gerar("ContratoNacional.txt", "{\"RazaoSocial\":\"Maria Souza\",\"NroDocumento\":\"123.456.789-00\",\"Endereco\":\"Rua das Flores\"," +
                                                                 "\"Numero\":\"10\",\"Complemento\":\"apto 2\",\"DocumentoContrato\":\"c.pdf\",\"Estrangeiro\":\"N\"," + Parcelas + "}");

            // 5.300,00 is 100 + 200 + 10 × 500, and the eleven installments are the ten monthly
            // ones plus the inscription.
            Assert.Contains("5.300,00 (cinco mil e trezentos reais)", texto);
            Assert.Contains("\n11 parcelas", texto);
            // Row 2 expects 700, the first 500 monthly payment plus the 200 matrícula on 31/01,
            // and row 3 expects 28/02 for the month after.
            Assert.Matches(@"1\s+100,00\s+10/01/2027\s+Em aberto\n2\s+700,00\s+31/01/2027\s+Em aberto\n3\s+500,00\s+28/02/2027", texto);
            Assert.Contains("Rua das Flores, 10 - apto 2,", texto);
            Assert.Contains("inscrito no CPF: 123.456.789-00, em ", texto);
            // No "[" may be left anywhere in the output.
            Assert.DoesNotContain("[", texto);

            // Without due dates the rows are still written, with the date column blank.
            texto = await Gerar("ContratoNacional.txt", "{\"NumeroParcelas\":2,\"ValorMensalidade\":500,\"ValorInscricao\":100}");
            Assert.Matches(@"1\s+100,00\s+Em aberto\n2\s+500,00\s+Em aberto", texto);
        }

        [Fact]
        public async Task ContratoEstrangeiro()
        {
            String texto = await Gerar("ContratoEstrangeiro.txt", "{\"RazaoSocial\":\"John Smith\",\"NroDocumento\":\"X1234567\",\"DocumentoContrato\":\"c.pdf\"," +
                                                                    "\"Estrangeiro\":\"S\",\"NomeMoeda\":\"USD\"," + Parcelas + "}");

            // The foreign template writes amounts with a comma for thousands and a dot for
            // decimals.
            Assert.Contains("total amount is 5,300.00, paid in 11 installments", texto);
            Assert.Contains("Amount (USD)", texto);
            Assert.Matches(@"1\s+100\.00\s+10/01/2027\s+Open\n2\s+700\.00\s+31/01/2027", texto);
            Assert.Contains("portador do Passaporte: X1234567, em ", texto);
            Assert.DoesNotContain("[", texto);

            texto = await Gerar("ContratoEstrangeiro.txt", "{\"NumeroParcelas\":2,\"ValorMensalidade\":500,\"ValorInscricao\":100,\"Estrangeiro\":\"S\"}");
            Assert.Matches(@"1\s+100\.00\s+Open\n2\s+500\.00\s+Open", texto);
        }

        [Fact]
        public async Task ContratoEstrangeiroIsento()
        {
            // A lowercase "s" must still select the foreign path, and with no installment fields
            // the contract expects the exemption text and no installment table.
            String texto = await Gerar("ContratoEstrangeiro.txt", "{\"Estrangeiro\":\"s\",\"NomeMoeda\":\"USD\"}");

            Assert.Contains("EXEMPTION 100%", texto);
            Assert.DoesNotContain("Installment", texto);
            Assert.DoesNotContain("[", texto);
        }

        [Fact]
        public async Task AlunoNuloUsaContratoNacional()
        {
            // A JSON "null" student still produces the national contract, marked as fully exempt.
            String texto = await Gerar("ContratoNacional.txt", "null");

            Assert.Contains("ISENTO 100%", texto);
            Assert.DoesNotContain("[", texto);
        }
    }
}
