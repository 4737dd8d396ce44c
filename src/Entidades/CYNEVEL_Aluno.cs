/*
 * Holds one student's contract data as flat properties that Word.ReplaceExport fills by
 * deserializing a JSON string, then reads to fill placeholders in a contract template. Every
 * value-type property except IDUFPRAluno is nullable, so a key missing from the JSON stays null.
 * The reader then treats null amounts as zero and a null signature time as the current time, and
 * writes null strings as empty text.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace InteropWord.Entidades
{
    public class CYNEVEL_Aluno
    {
        public Boolean? Matricular { get; set; }
        public Boolean? CYNEVEL_AlunoRescisao { get; set; }
        public DateTime? DataVencimentoInscricao { get; set; }
        public DateTime? DataAtualizacaoContrato { get; set; }
        public DateTime? DataCriacao { get; set; }
        public DateTime? DataCriacaoContrato { get; set; }
        public DateTime? DataFimContrato { get; set; }
        public DateTime? DataHoraAssinaturaContrato { get; set; }
        public DateTime? DataHoraCriacao { get; set; }
        public DateTime? DataInicioContrato { get; set; }
        /// <summary>
        /// Due date of the first monthly row; row i uses this date plus i months, and null leaves
        /// every monthly date blank.
        /// </summary>
        public DateTime? DataPrimeiroVencimento { get; set; }
        public DateTime? Nascimento { get; set; }
        public double? Juros { get; set; }
        public double? Multa { get; set; }
        public double? ValorTotal { get; set; }
        /// <summary>
        /// A positive value adds a registration row before the monthly ones and counts as one extra
        /// instalment in the instalment count.
        /// </summary>
        public double? ValorInscricao { get; set; }
        /// <summary>
        /// Added to the first monthly row only, not spread over the instalments.
        /// </summary>
        public double? ValorMatricula { get; set; }
        public double? ValorMensalidade { get; set; }
        public int? DiaVencimento { get; set; }
        /// <summary>
        /// The only non-nullable number, so a payload without it deserializes to 0; the attribute
        /// declares it an identity value produced by the database.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int IDUFPRAluno { get; set; }
        public int? IDAlunoManager { get; set; }
        public int? IDLancamentoInscricao { get; set; }
        public int? NumeroParcelas { get; set; }
        public String Bairro { get; set; }
        public String Cep { get; set; }
        public String Complemento { get; set; }
        public String Curso { get; set; }
        public String Email { get; set; }
        public String DocumentoContrato { get; set; }
        public String Endereco { get; set; }
        /// <summary>
        /// Compared case-insensitively with "s"; only that value selects the English schedule,
        /// passport wording and en-US amounts, while null or any other text selects the Brazilian
        /// layout.
        /// </summary>
        public String Estrangeiro { get; set; }
        public String IDExternoTurma { get; set; }
        public String IPAssinaturaContrato { get; set; }
        public String Municipio { get; set; }
        public String Modalidade { get; set; }
        public String NomeFantasia { get; set; }
        public String NomeMunicipio { get; set; }
        public String NomeEstado { get; set; }
        /// <summary>
        /// Printed as CPF or passport number depending on Estrangeiro.
        /// </summary>
        public String NroDocumento { get; set; }
        public String Numero { get; set; }
        public String Observacao { get; set; }
        public String Pais { get; set; }
        public String RazaoSocial { get; set; }
        public String ResponsavelAtualizacao { get; set; }
        public String ResponsavelExclusao { get; set; }
        public String RG { get; set; }
        public String SituacaoContrato { get; set; }
        public String Telefone { get; set; }
        public String TipoMulta { get; set; }
        public String UF { get; set; }
        public String NomeRepresentante { get; set; }
        public String RGRepresentante { get; set; }
        public String CPFRepresentante { get; set; }        
        public String CidadeRepresentante { get; set; }
        public String NomeEstadoRepresentante { get; set; }
        public String ProfissaoRepresentante { get; set; }
        public String EstadoCivilRepresentante { get; set; }
        public String TelefoneRepresentante { get; set; }
        public String NomeMoeda { get; set; }
    }
}
