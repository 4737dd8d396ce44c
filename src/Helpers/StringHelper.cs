using System;
using System.Collections.Generic;

namespace InteropWord.Helpers
{
    public static class StringHelper
    {
        static readonly string[] Unidades = { "", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove",
                                              "dez", "onze", "doze", "treze", "quatorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove" };
        static readonly string[] Dezenas = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        static readonly string[] Centenas = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };

        /// <summary>
        /// Writes a money amount in Brazilian Portuguese words, in reais and centavos, after
        /// rounding to the cent. For example, 1234.56 gives "mil duzentos e trinta e quatro reais e
        /// cinquenta e seis centavos". Amounts up to the hundreds of millions.
        /// </summary>
        public static string EscreverExtenso(double valor)
        {
            long totalCentavos = (long)Math.Round(valor * 100, MidpointRounding.AwayFromZero);
            long reais = totalCentavos / 100;
            int centavos = (int)(totalCentavos % 100);

            string texto = "";
            if (reais > 0 || centavos == 0)
            {
                texto = (reais == 0) ? "zero" : EscreverInteiro(reais);
                // Whole millions take "de reais": "um milhão de reais".
                texto += (reais > 0 && reais % 1000000 == 0) ? " de reais" : (reais == 1) ? " real" : " reais";
            }
            if (centavos > 0)
            {
                texto += ((texto == "") ? "" : " e ") + EscreverCentena(centavos) + ((centavos == 1) ? " centavo" : " centavos");
            }
            return texto;
        }

        static string EscreverInteiro(long numero)
        {
            int[] grupos = { (int)(numero / 1000000), (int)(numero / 1000 % 1000), (int)(numero % 1000) };
            int ultimo = Array.FindLastIndex(grupos, grupo => grupo > 0);

            string texto = "";
            for (int i = 0; i <= ultimo; i++)
            {
                if (grupos[i] == 0) continue;
                // "e" comes before the last group only when it is below one hundred or a whole
                // hundred: "mil e cinquenta", "mil e trezentos", but "mil duzentos e trinta".
                if (texto != "") texto += (i == ultimo && (grupos[i] < 100 || grupos[i] % 100 == 0)) ? " e " : " ";
                if (i == 0) texto += EscreverCentena(grupos[i]) + ((grupos[i] == 1) ? " milhão" : " milhões");
                else if (i == 1) texto += (grupos[i] == 1) ? "mil" : EscreverCentena(grupos[i]) + " mil";
                else texto += EscreverCentena(grupos[i]);
            }
            return texto;
        }

        // From 1 to 999, with "e" between hundreds, tens and units.
        static string EscreverCentena(int numero)
        {
            if (numero == 100) return "cem";

            var partes = new List<string>();
            if (numero >= 100) partes.Add(Centenas[numero / 100]);
            int resto = numero % 100;
            if (resto >= 20)
            {
                partes.Add(Dezenas[resto / 10]);
                resto %= 10;
            }
            if (resto > 0) partes.Add(Unidades[resto]);
            return String.Join(" e ", partes);
        }
    }
}
