// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word), which only drives an
// installed Word over COM. It holds a plain-text template in memory, finds and replaces text in it
// and exports it as a PDF. Only the members that InteropWord calls are here.
using System;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public enum WdExportFormat { wdExportFormatPDF }

    public enum WdReplace { wdReplaceAll }

    public enum WdFindWrap { wdFindContinue }

    public class Application
    {
        public Documents Documents { get; } = new Documents();

        // The selection covers the whole active document.
        public Range Selection => Documents.Ativo.Content;

        public void Quit() { }
    }

    public class Documents
    {
        internal Document Ativo;

        // Reads the template as UTF-8 plain text (not .docx) and makes it the active document.
        public Document Open(object FileName)
        {
            Ativo = new Document { Texto = File.ReadAllText((String)FileName, Encoding.UTF8) };
            return Ativo;
        }
    }

    public class Document
    {
        internal String Texto;

        public Range Content => new Range(this, 0, Texto.Length);

        public void ExportAsFixedFormat(String OutputFileName, WdExportFormat ExportFormat)
        {
            Pdf.Escrever(OutputFileName, Texto);
        }

        // Nothing is written back, so the template on disk never changes.
        public void Close(object SaveChanges) { }
    }

    public class Range
    {
        readonly Document documento;
        int inicio;
        int fim;
        Find find;

        internal Range(Document documento, int inicio, int fim)
        {
            this.documento = documento;
            this.inicio = inicio;
            this.fim = fim;
        }

        public Find Find => find ??= new Find(this);

        public String Text
        {
            get => documento.Texto.Substring(inicio, fim - inicio);
            set
            {
                documento.Texto = documento.Texto.Remove(inicio, fim - inicio).Insert(inicio, value);
                fim = inicio + value.Length;
            }
        }

        public void Delete(ref object Unit, ref object Count)
        {
            Text = "";
        }

        internal void Encolher(int posicao, int tamanho)
        {
            inicio += posicao;
            fim = inicio + tamanho;
        }
    }

    public class Find
    {
        readonly Range intervalo;

        internal Find(Range intervalo)
        {
            this.intervalo = intervalo;
        }

        public String Text { get; set; }

        public Replacement Replacement { get; } = new Replacement();

        // Plain text has no formatting to clear.
        public void ClearFormatting() { }

        // A missing FindText or ReplaceWith falls back to Text and Replacement.Text. With
        // wdReplaceAll every occurrence in the range is replaced; otherwise the range shrinks to
        // the first match, or to the last one when Forward is false.
        public Boolean Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord,
                               ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms,
                               ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith,
                               ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
                               ref object MatchAlefHamza, ref object MatchControl)
        {
            String procurado = FindText as String ?? Text;
            String texto = intervalo.Text;
            int posicao = false.Equals(Forward)
                ? texto.LastIndexOf(procurado, StringComparison.Ordinal)
                : texto.IndexOf(procurado, StringComparison.Ordinal);
            if (posicao < 0) return false;

            if (WdReplace.wdReplaceAll.Equals(Replace))
                intervalo.Text = texto.Replace(procurado, ReplaceWith as String ?? Replacement.Text);
            else
                intervalo.Encolher(posicao, procurado.Length);
            return true;
        }
    }

    public class Replacement
    {
        public String Text { get; set; }

        public void ClearFormatting() { }
    }
}
