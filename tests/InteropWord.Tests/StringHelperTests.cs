/*
 * Pins EscreverExtenso's output for amounts that exercise each of its rules: singular and plural,
 * "cem" versus "cento", "e" between groups, "de reais" after whole millions, and cents alone or
 * after reais.
 */
using InteropWord.Helpers;
using Xunit;

namespace InteropWord.Tests
{
    public class StringHelperTests
    {
        /// <summary>
        /// 1050 and 2500 take "mil e" because the last group is below one hundred or a whole
        /// hundred, while 1234 does not; 0.01 skips "zero reais" since only cents are present.
        /// </summary>
        [Theory]
        [InlineData(5300, "cinco mil e trezentos reais")]
        [InlineData(1, "um real")]
        [InlineData(2, "dois reais")]
        [InlineData(0.01, "um centavo")]
        [InlineData(0.5, "cinquenta centavos")]
        [InlineData(1.25, "um real e vinte e cinco centavos")]
        [InlineData(100, "cem reais")]
        [InlineData(101, "cento e um reais")]
        [InlineData(115, "cento e quinze reais")]
        [InlineData(999, "novecentos e noventa e nove reais")]
        [InlineData(1000, "mil reais")]
        [InlineData(1050, "mil e cinquenta reais")]
        [InlineData(2500, "dois mil e quinhentos reais")]
        [InlineData(16017, "dezesseis mil e dezessete reais")]
        [InlineData(1234.56, "mil duzentos e trinta e quatro reais e cinquenta e seis centavos")]
        [InlineData(1000000, "um milhão de reais")]
        [InlineData(2000000, "dois milhões de reais")]
        [InlineData(1200000, "um milhão e duzentos mil reais")]
        [InlineData(0, "zero reais")]
        public void EscreverExtenso(double valor, string esperado)
        {
            Assert.Equal(esperado, StringHelper.EscreverExtenso(valor));
        }
    }
}
