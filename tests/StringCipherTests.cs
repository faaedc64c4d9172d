/*
 * Checks StringCipher.Decrypt against openssl output: the Windows key decrypts with
 * PasswordKeyApplication, and a wrong passphrase returns null instead of throwing.
 */
using AcpbiAcivateClassLibrary.Util;
using Xunit;

namespace AcpbiActivate.Tests
{
    public class StringCipherTests
    {
        //printf '%s' 'ABCDE-12345-FGHIJ-67890-KLMNO' | openssl enc -aes-256-cbc -pbkdf2 -a -pass pass:AcpbiActivate.ChaveWindows
        private const string ChaveWindowsCifrada = "U2FsdGVkX18nBCuk9iOwjxahAoBWKbHdbvlK1BPmoffsLczURmPJM3FEV+XQdt3d";

        [Fact]
        public void AtivarWindowsDecifraAChaveDoWindowsDoAluno()
        {
            Assert.Equal("ABCDE-12345-FGHIJ-67890-KLMNO", StringCipher.Decrypt(ChaveWindowsCifrada, GlobalStrings.PasswordKeyApplication));
        }

        [Fact]
        public void FraseSenhaErradaDevolveNull()
        {
            // PasswordKeyEmail derives a different key and IV, and Decrypt turns the resulting
            // CryptographicException into null.
            Assert.Null(StringCipher.Decrypt(ChaveWindowsCifrada, GlobalStrings.PasswordKeyEmail));
        }
    }
}
