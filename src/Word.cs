/*
 * Fills a Word contract template with one student's data and exports the result as PDF through
 * Word automation over COM. ReplaceExport deserializes the JSON into a CYNEVEL_Aluno, opens the
 * template, derives the address line, totals and an instalment schedule, and passes each value
 * with its bracketed placeholder to Replace. Replace sends short text through a replace-all on the
 * application's Selection and longer text through a search on the document range that rewrites one
 * match. After the export, the template is closed without saving, and the COM objects and the Word
 * process are released in a finally block.
 */
using System;
using InteropWord.Entidades;
using MSWord = Microsoft.Office.Interop.Word;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using InteropWord.Helpers;
using Newtonsoft.Json;
using System.IO;

namespace InteropWord
{
    public class Word
    {
        /// <summary>
        /// docOrigem and pdfSaida are paths handed straight to Word, and AlunoString is JSON for
        /// CYNEVEL_Aluno; failures inside Word surface as exceptions after the finally block has
        /// shut Word down.
        /// </summary>
        public async Task<int> ReplaceExport(string docOrigem, string pdfSaida, string AlunoString)
        {
            // If the JSON is the literal null, the deserializer returns null and an empty
            // CYNEVEL_Aluno takes its place, so every field below starts as null.
            CYNEVEL_Aluno Aluno = await Task.Factory.StartNew(() => { return JsonConvert.DeserializeObject<CYNEVEL_Aluno>(AlunoString); }) ?? new CYNEVEL_Aluno();

            // Creates a Word application object for this call alone; the finally block quits it.
            MSWord.Application appWord = new MSWord.Application();
            MSWord.Documents wordDocuments = appWord.Documents;
            // Stays null until Open succeeds, so the finally block closes only a document that was
            // really opened.
            MSWord.Document wordDocument = null;
            try
            {
                wordDocument = wordDocuments.Open(
                                                            FileName: docOrigem
                                                            );

                // Joins street, number and complement, e.g. "Rua A", "12" and "Apto 3" give "Rua
                // A, 12 - Apto 3"; a blank number or complement adds no separator.
                string Endereco = Aluno.Endereco ?? "";
                if (!String.IsNullOrWhiteSpace(Aluno.Numero)) Endereco = Endereco + ", " + Aluno.Numero;
                if (!String.IsNullOrWhiteSpace(Aluno.Complemento)) Endereco = Endereco + " - " + Aluno.Complemento;

                // Missing amounts count as zero, e.g. 3 instalments of 400 with no registration
                // and 150 enrolment give 3 × 400 + 0 + 150 = 1350.
                double valorTotal = Aluno.NumeroParcelas.GetValueOrDefault() * Aluno.ValorMensalidade.GetValueOrDefault() + Aluno.ValorInscricao.GetValueOrDefault() + Aluno.ValorMatricula.GetValueOrDefault();

                Replace(appWord, wordDocument, "[NOMECONTRATANTE]", Aluno.RazaoSocial ?? "");
                Replace(appWord, wordDocument, "[RGCONTRATANTE]", Aluno.RG ?? "");
                Replace(appWord, wordDocument, "[CPFCONTRATANTE]", Aluno.NroDocumento ?? "");
                Replace(appWord, wordDocument, "[ENDERECOCONTRATANTE]", Endereco ?? "");
                Replace(appWord, wordDocument, "[BAIRROCONTRATANTE]", Aluno.Bairro ?? "");
                Replace(appWord, wordDocument, "[CEPCONTRATANTE]", Aluno.Cep ?? "");
                Replace(appWord, wordDocument, "[CIDADECONTRATANTE]", Aluno.NomeMunicipio ?? "");
                Replace(appWord, wordDocument, "[ESTADOCONTRATANTE]", Aluno.NomeEstado ?? "");
                Replace(appWord, wordDocument, "[CURSO]", Aluno.Curso ?? "");
                Replace(appWord, wordDocument, "[MODALIDADE]", Aluno.Modalidade ?? "");
                // The pt-BR currency format supplies dot grouping and a decimal comma, e.g. 1350
                // becomes 1.350,00 once the R$ symbol is stripped; any space that followed the
                // symbol remains.
                Replace(appWord, wordDocument, "[VALORTOTAL]", String.Format(System.Globalization.CultureInfo.GetCultureInfo("pt-BR"), "{0:C}", valorTotal).Replace("R$", ""));
                // Counts the registration as one more instalment when it is positive, e.g. 3
                // monthly instalments plus a registration print 4.
                Replace(appWord, wordDocument, "[PARCELAS]", (Aluno.NumeroParcelas.GetValueOrDefault() + ((Aluno.ValorInscricao.GetValueOrDefault() > 0) ? 1 : 0)).ToString());
                Replace(appWord, wordDocument, "[VALORINSCRICAO]", String.Format(System.Globalization.CultureInfo.GetCultureInfo("pt-BR"), "{0:C}", Aluno.ValorInscricao.GetValueOrDefault()).Replace("R$", ""));

                Replace(appWord, wordDocument, "[VALORTOTALEXTENSO]", StringHelper.EscreverExtenso(valorTotal).ToLower());
                // Uses today's date at export time, independent of any contract date in the data.
                Replace(appWord, wordDocument, "[DATA]", DateTime.Today.ToString("dd/MM/yyyy"));
                // Falls back to the current time when no signature time was supplied.
                Replace(appWord, wordDocument, "[DATAHORA]", (Aluno.DataHoraAssinaturaContrato ?? DateTime.Now).ToString("dd/MM/yyyy") + " às " + (Aluno.DataHoraAssinaturaContrato ?? DateTime.Now).ToString("HH:mm:ss"));
                Replace(appWord, wordDocument, "[NOMEREPRESENTANTE]", Aluno.NomeRepresentante ?? "");
                Replace(appWord, wordDocument, "[RGREPRESENTANTE]", Aluno.RGRepresentante ?? "");
                Replace(appWord, wordDocument, "[CPFREPRESENTANTE]", Aluno.CPFRepresentante ?? "");
                Replace(appWord, wordDocument, "[CIDADEREPRESENTANTE]", Aluno.CidadeRepresentante ?? "");
                Replace(appWord, wordDocument, "[ESTADOREPRESENTANTE]", Aluno.NomeEstadoRepresentante ?? "");
                Replace(appWord, wordDocument, "[PROFISSAOREPRESENTANTE]", Aluno.ProfissaoRepresentante ?? "");
                Replace(appWord, wordDocument, "[ESTADOCIVILREPRESENTANTE]", Aluno.EstadoCivilRepresentante ?? "");
                Replace(appWord, wordDocument, "[TELEFONEREPRESENTANTE]", Aluno.TelefoneRepresentante ?? "");
                // The passport and ZIP placeholders reuse the CPF and CEP fields, so a template
                // can use either wording.
                Replace(appWord, wordDocument, "[PASSAPORTECONTRATANTE]", Aluno.NroDocumento ?? "");
                Replace(appWord, wordDocument, "[ZIPCODECONTRATANTE]", Aluno.Cep ?? "");
                // The en-US format gives comma grouping and a decimal point, e.g. 1350 becomes
                // 1,350.00 once the dollar sign is removed.
                Replace(appWord, wordDocument, "[VALORTOTALESTRANGEIRO]", String.Format(System.Globalization.CultureInfo.GetCultureInfo("en-US"), "{0:C}", valorTotal).Replace("$", ""));
                Replace(appWord, wordDocument, "[VALORINSCRICAOESTRANGEIRO]", String.Format(System.Globalization.CultureInfo.GetCultureInfo("en-US"), "{0:C}", Aluno.ValorInscricao.GetValueOrDefault()).Replace("$", ""));
                // Without a contract document, the signature placeholder is cleared so the
                // bracketed token does not reach the PDF.
                if (String.IsNullOrEmpty(Aluno.DocumentoContrato))
                {
                    Replace(appWord, wordDocument, "[ASSINATURACONTRATO]", "");
                }
                else
                {
                    string mensagemAssinatura = "Documento assinado digitalmente, conforme MP 2.200 - 2 / 01.At.10°, §2, pelo aluno: ";
                    // A null Estrangeiro yields null here and falls to the CPF wording; only "s",
                    // in either case, chooses the passport wording.
                    if (Aluno.Estrangeiro?.ToLower() == "s")
                    {
                        mensagemAssinatura = mensagemAssinatura + Aluno.RazaoSocial + ", portador do Passaporte: " + Aluno.NroDocumento + ", " +
                                             "em " + (Aluno.DataHoraAssinaturaContrato ?? DateTime.Now).ToString("dd/MM/yyyy") + " às " + (Aluno.DataHoraAssinaturaContrato ?? DateTime.Now).ToString("HH:mm:ss") + ".";
                    }
                    else
                    {
                        mensagemAssinatura = mensagemAssinatura + Aluno.RazaoSocial + " inscrito no CPF: " + Aluno.NroDocumento + ", " +
                                             "em " + (Aluno.DataHoraAssinaturaContrato ?? DateTime.Now).ToString("dd/MM/yyyy") + " às " + (Aluno.DataHoraAssinaturaContrato ?? DateTime.Now).ToString("HH:mm:ss") + ".";
                    }
                    Replace(appWord, wordDocument, "[ASSINATURACONTRATO]", mensagemAssinatura);
                }
           
                // The same test picks which schedule placeholder is filled; the other placeholder
                // is left as it stands in the template.
                if (Aluno.Estrangeiro?.ToLower() == "s")
                {
                    // The row template is appended and its tokens replaced right away; earlier
                    // rows already hold values, so string.Replace on the whole text only touches
                    // the new row.
                    string auxDescricaoPadraoEST = "[PARCELA]         [VALOR]          [DATA]                    Open\r\n";
                    string auxDescricaoEST = "Installment       Amount (" + Aluno.NomeMoeda +")     Due Date(dd/mm/yyyy)      Situation\r\n";

                    int parcela = 0;

                    // An exact zero total replaces the heading with an exemption line and emits no
                    // rows, even when dates are set.
                    if (valorTotal == 0)
                    {
                        auxDescricaoEST = "EXEMPTION 100%\r\n";
                    }
                    else
                    {
                        string valorTexto = "";
                        string dataTexto = "";

                        if (Aluno.ValorInscricao.GetValueOrDefault() > 0)
                        {
                            parcela += 1;
                            auxDescricaoEST += auxDescricaoPadraoEST;

                            valorTexto = String.Format(System.Globalization.CultureInfo.GetCultureInfo("en-US"), "{0:C}", Aluno.ValorInscricao).Replace("$", "");
                            // If the registration due date is null, dataTexto is empty and the date column is blank.
                            dataTexto = Aluno.DataVencimentoInscricao?.ToString("dd/MM/yyyy") ?? "";

                            // PadRight takes a total width, so the width shrinks as the text
                            // grows: "1" pads to 17 characters and "10" to 16, before the
                            // template's own spaces.
                            auxDescricaoEST = auxDescricaoEST.Replace("[PARCELA]", parcela.ToString().PadRight(18 - parcela.ToString().Length, ' '));
                            auxDescricaoEST = auxDescricaoEST.Replace("[VALOR]", valorTexto.PadRight(19 - valorTexto.Length, ' '));
                            auxDescricaoEST = auxDescricaoEST.Replace("[DATA]", dataTexto.PadRight(26 - dataTexto.Length, ' '));
                        }

                            // Monthly rows follow the optional registration row and continue its
                            // numbering; the first monthly row also carries ValorMatricula.
                            for (int i = 0; i < Aluno.NumeroParcelas.GetValueOrDefault(); i++)
                        {
                            parcela += 1;
                            auxDescricaoEST += auxDescricaoPadraoEST;

                            valorTexto = String.Format(System.Globalization.CultureInfo.GetCultureInfo("en-US"), "{0:C}", (Aluno.ValorMensalidade.GetValueOrDefault() + (i == 0 ? Aluno.ValorMatricula.GetValueOrDefault() : 0))).Replace("$", "");
                            // AddMonths clamps to the end of the month, e.g. a first due date of
                            // 31/01 gives 28/02 or 29/02 on the second row; a null first date
                            // leaves the column blank.
                            dataTexto = Aluno.DataPrimeiroVencimento?.AddMonths(i).ToString("dd/MM/yyyy") ?? "";

                            auxDescricaoEST = auxDescricaoEST.Replace("[PARCELA]", parcela.ToString().PadRight(18 - parcela.ToString().Length, ' '));
                            auxDescricaoEST = auxDescricaoEST.Replace("[VALOR]", valorTexto.PadRight(19 - valorTexto.Length, ' '));
                            auxDescricaoEST = auxDescricaoEST.Replace("[DATA]", dataTexto.PadRight(26 - dataTexto.Length, ' '));
                        }
                    }

                    Replace(appWord, wordDocument, "[DESCRICAOVALORESTRANGEIRO]", auxDescricaoEST ?? "");
                }
                else
                {
                    // The Brazilian layout follows the same row-building scheme as the English
                    // one, with narrower padding widths and pt-BR amounts.
                    string auxDescricaoPadrao = "[PARCELA]     [VALOR]       [DATA]                 Em aberto\r\n";
                    string auxDescricao = "Parcela       Valor(R$)     Data de Vencimento     Situação\r\n";

                    int parcela = 0;

                    if (valorTotal == 0)
                    {
                        auxDescricao = "ISENTO 100%\r\n";
                    }
                    else
                    {
                        string valorTexto = "";
                        string dataTexto = "";

                        if (Aluno.ValorInscricao.GetValueOrDefault() > 0)
                        {
                            parcela += 1;
                            auxDescricao += auxDescricaoPadrao;

                            valorTexto = String.Format(System.Globalization.CultureInfo.GetCultureInfo("pt-BR"), "{0:C}", Aluno.ValorInscricao).Replace("R$", "");
                            dataTexto = Aluno.DataVencimentoInscricao?.ToString("dd/MM/yyyy") ?? "";

                            auxDescricao = auxDescricao.Replace("[PARCELA]", parcela.ToString().PadRight(14 - parcela.ToString().Length, ' '));
                            // Padding only happens while the text is shorter than 14 minus its
                            // length, i.e. under 7 characters; longer amounts are inserted as they
                            // are.
                            auxDescricao = auxDescricao.Replace("[VALOR]", valorTexto.PadRight(14 - valorTexto.Length, ' '));
                            auxDescricao = auxDescricao.Replace("[DATA]", dataTexto.PadRight(23 - dataTexto.Length, ' '));
                        }

                        for (int i = 0; i < Aluno.NumeroParcelas.GetValueOrDefault(); i++)
                        {
                            parcela += 1;
                            auxDescricao += auxDescricaoPadrao;

                            // Monthly amount, plus enrolment on the first row only, e.g. 400 and
                            // 150 give 550,00 on the first row and then 400,00.
                            valorTexto = String.Format(System.Globalization.CultureInfo.GetCultureInfo("pt-BR"), "{0:C}", (Aluno.ValorMensalidade.GetValueOrDefault() + (i == 0 ? Aluno.ValorMatricula.GetValueOrDefault() : 0))).Replace("R$", "");
                            dataTexto = Aluno.DataPrimeiroVencimento?.AddMonths(i).ToString("dd/MM/yyyy") ?? "";

                            auxDescricao = auxDescricao.Replace("[PARCELA]", parcela.ToString().PadRight(14 - parcela.ToString().Length, ' '));
                            auxDescricao = auxDescricao.Replace("[VALOR]", valorTexto.PadRight(14 - valorTexto.Length, ' '));
                            auxDescricao = auxDescricao.Replace("[DATA]", dataTexto.PadRight(23 - dataTexto.Length, ' '));
                        }
                    }

                    Replace(appWord, wordDocument, "[DESCRICAOVALOR]", auxDescricao ?? "");
                }

                // Exports the in-memory document with all replacements applied; nothing in this
                // method saves the template file itself.
                wordDocument.ExportAsFixedFormat(pdfSaida, MSWord.WdExportFormat.wdExportFormatPDF);
            }
            finally
            {
                // Closing the document, releasing the COM objects and quitting Word, even when a step
                // above fails, keeps a background Word process from outliving this call.
                if (wordDocument != null)
                {
                    // Passing false discards the replacements, so docOrigem stays a reusable
                    // template.
                    wordDocument.Close(false);
                    Marshal.ReleaseComObject(wordDocument);
                }
                Marshal.ReleaseComObject(wordDocuments);
                appWord.Quit();
                Marshal.ReleaseComObject(appWord);
            }

            while (!File.Exists(pdfSaida)) { }

            // Always 0; errors reach the caller as exceptions rather than as a code.
            return 0;
        }
        /// <summary>
        /// Dispatches on length: text under 255 characters goes through a replace-all on the
        /// application's Selection, longer text through a range search that rewrites one
        /// occurrence. textoNovo must not be null because its Length is read, which is why every
        /// caller coalesces to an empty string. The return value is always Missing.Value.
        /// </summary>
        static object Replace(
                            MSWord.Application appWord,
                            MSWord.Document objDoc,
                            string textoAntigo,
                            string textoNovo)
        {
            if (textoNovo.Length < 255)
            {
                // REPLACE NORMAL
                Substituir(appWord, textoAntigo, textoNovo);
            }
            else
            {
                // SUBSTITUI TEXTO LONGO
                SubstituirLongText(objDoc, textoAntigo, textoNovo);
            }
            return Missing.Value;
        }
        /// <summary>
        /// Works on appWord.Selection rather than on a document, so it acts on whichever document
        /// holds the selection, normally the one just opened.
        /// </summary>
        static object Substituir(MSWord.Application appWord, string textoAntigo, string textoNovo)
        {
            object missingobjectType = Missing.Value;
            MSWord.Find find = appWord.Selection.Find;

            // Clearing formatting on both sides means only text is matched and no formatting is
            // applied to the replacement.
            find.ClearFormatting();
            find.Text = textoAntigo;
            find.Replacement.ClearFormatting();
            find.Replacement.Text = textoNovo;
            object replace = MSWord.WdReplace.wdReplaceAll;
            // The eleventh argument requests wdReplaceAll; every other argument is omitted, so
            // Word's defaults apply to it.
            find.Execute(
                ref missingobjectType, ref missingobjectType,
                ref missingobjectType, ref missingobjectType,
                ref missingobjectType, ref missingobjectType,
                ref missingobjectType, ref missingobjectType,
                ref missingobjectType, ref missingobjectType,
                ref replace, ref missingobjectType,
                ref missingobjectType, ref missingobjectType,
                ref missingobjectType);
            return missingobjectType;
        }
        static object SubstituirLongText(MSWord.Document objDoc, string textoAntigo, string textoNovo)
        {
            object missingobjectType = Missing.Value;
            // A successful Find.Execute narrows this range to the match, so the Delete and the
            // Text assignment below touch only the found placeholder.
            MSWord.Range objRange = objDoc.Content;
            object findText = textoAntigo;
            object matchCase = false;
            object matchWholeWord = true;
            object findWrap = MSWord.WdFindWrap.wdFindContinue;
            object matchWildCards = false;
            object matchSoundsLike = false;
            object matchAllWordForms = false;
            // Searches backward with wrap, matching whole words and ignoring case; only the first
            // match found is rewritten, so a long value replaces a single occurrence of its
            // placeholder.
            object forward = false;
            object format = false;

            MSWord.Find objFind = objRange.Find;
            if (objFind.Execute(
                    ref findText, ref matchWildCards, ref matchSoundsLike, ref matchAllWordForms,
                    ref forward, ref format, ref matchCase, ref findWrap,
                                                ref matchWholeWord, ref missingobjectType,
                    ref missingobjectType, ref missingobjectType, ref missingobjectType, ref missingobjectType, ref missingobjectType))
            {
                // Removes the placeholder, then writes the long value into the same range.
                objRange.Delete(ref missingobjectType, ref missingobjectType);
                objRange.Text = textoNovo;
            }
            return missingobjectType;
        }
    }
}
