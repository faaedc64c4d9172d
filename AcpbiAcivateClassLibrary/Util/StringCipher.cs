using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace AcpbiAcivateClassLibrary.Util
{
    /// <summary>
    /// Decifra textos no formato de "openssl enc -aes-256-cbc -pbkdf2 -a":
    /// Base64 de "Salted__", 8 bytes de sal e o texto cifrado; chave e IV saem
    /// de um só fluxo PBKDF2-HMAC-SHA256 de 10000 iterações.
    /// </summary>
    public static class StringCipher
    {
        private const int Iteracoes = 10000;
        private static readonly byte[] Cabecalho = Encoding.ASCII.GetBytes("Salted__");

        //devolve null quando o texto não pode ser decifrado com a frase-senha
        public static string Decrypt(string cipherText, string passPhrase)
        {
            try
            {
                var dados = Convert.FromBase64String(cipherText);
                if (dados.Length < 32 || !dados.Take(8).SequenceEqual(Cabecalho)) return null;

                var sal = dados.Skip(8).Take(8).ToArray();
                using (var derivacao = new Rfc2898DeriveBytes(passPhrase, sal, Iteracoes, HashAlgorithmName.SHA256))
                using (var aes = Aes.Create())
                {
                    aes.Key = derivacao.GetBytes(32);
                    aes.IV = derivacao.GetBytes(16);
                    using (var decifrador = aes.CreateDecryptor())
                    {
                        return Encoding.UTF8.GetString(decifrador.TransformFinalBlock(dados, 16, dados.Length - 16));
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                return null;
            }
        }
    }
}
