using System;

namespace AcpbiAcivateClassLibrary.Entities
{
    /// <summary>
    /// Aluno do curso, como a API de ativação o devolve.
    /// </summary>
    public class Aluno
    {
        public Guid Id { get; set; }

        public string Nome { get; set; }

        public string Email { get; set; }

        //0 em validação, 1 liberado, 2 chave já utilizada
        public int StatusAtivacaoAluno { get; set; }

        public ChaveWindows ChaveWindows { get; set; }
    }
}
