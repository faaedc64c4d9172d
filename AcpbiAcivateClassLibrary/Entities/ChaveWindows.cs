namespace AcpbiAcivateClassLibrary.Entities
{
    /// <summary>
    /// Chave do Windows entregue ao aluno.
    /// </summary>
    public class ChaveWindows
    {
        //chave cifrada com GlobalStrings.PasswordKeyApplication
        public string Chave { get; set; }
    }
}
