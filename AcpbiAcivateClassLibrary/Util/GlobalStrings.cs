namespace AcpbiAcivateClassLibrary.Util
{
    /// <summary>
    /// Frases-senha com que quem emite as chaves as cifra (ver StringCipher).
    /// </summary>
    public static class GlobalStrings
    {
        //chave do Windows do aluno (Aluno.ChaveWindows.Chave)
        public const string PasswordKeyApplication = "AcpbiActivate.ChaveWindows";

        //chave que o aluno recebe por e-mail (o Id do aluno)
        public const string PasswordKeyEmail = "AcpbiActivate.ChaveEmail";
    }
}
