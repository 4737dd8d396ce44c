// Part of the stand-in for Microsoft Word: writes a document's text as a minimal uncompressed
// PDF 1.4, Courier 9 pt with WinAnsiEncoding on A4 pages, a line per text line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    static class Pdf
    {
        const int ColunasPorLinha = 95;
        const int LinhasPorPagina = 70;

        internal static void Escrever(String caminho, String texto)
        {
            var linhas = new List<String>();
            foreach (String linha in texto.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                int inicio = 0;
                do
                {
                    linhas.Add(linha.Substring(inicio, Math.Min(ColunasPorLinha, linha.Length - inicio)));
                    inicio += ColunasPorLinha;
                } while (inicio < linha.Length);
            }

            // Objects 1 to 3 are the catalog, the page tree and the font; each page adds its
            // content stream and itself.
            var objetos = new List<String>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>"
            };
            var paginas = new List<String>();
            foreach (String[] pagina in linhas.Chunk(LinhasPorPagina))
            {
                var conteudo = new StringBuilder("BT /F1 9 Tf 11 TL 40 802 Td\n");
                foreach (String linha in pagina)
                    conteudo.Append('(').Append(linha.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                conteudo.Append("ET");
                objetos.Add("<< /Length " + conteudo.Length + " >>\nstream\n" + conteudo + "\nendstream");
                objetos.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objetos.Count + " 0 R >>");
                paginas.Add(objetos.Count + " 0 R");
            }
            objetos[1] = "<< /Type /Pages /Kids [" + String.Join(" ", paginas) + "] /Count " + paginas.Count + " >>";

            var pdf = new StringBuilder("%PDF-1.4\n");
            var posicoes = new List<int>();
            for (int i = 0; i < objetos.Count; i++)
            {
                posicoes.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objetos.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int posicao in posicoes)
                pdf.Append(posicao.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");

            // Latin-1 keeps one byte a character, so the offsets above are byte offsets.
            File.WriteAllBytes(caminho, Encoding.Latin1.GetBytes(pdf.ToString()));
        }
    }
}
