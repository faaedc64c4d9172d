using AcpbiAcivateClassLibrary.Entities;
using AcpbiAcivateClassLibrary.Util;
using AcpbiActivate.Model;
using AcpbiActivate.Properties;
using System;
using Xunit;

namespace AcpbiActivate.Tests
{
    public class AlunoModelTests
    {
        //printf '%s' '3f2504e0-4f89-11d3-9a0c-0305e82c3301' | openssl enc -aes-256-cbc -pbkdf2 -a -A -pass pass:AcpbiActivate.ChaveEmail
        private const string ChaveAluno = "U2FsdGVkX1+MkmzZe8LWlgEhOIImA/TUYRb63p6FXiY770W752Ok5wu1GGS+OGh2U6xxeFMTqBPkdSHeqBJbjQ==";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test runs with EnderecoApi pointed
        /// at the refusing server.
        /// </summary>
        public AlunoModelTests()
        {
            //stand-in da API (stubs/ApiAtivacaoStub), iniciado por tests/run.sh
            Settings.Default["EnderecoApi"] = "http://127.0.0.1:5199/ativacao/Api/";
        }

        [Fact]
        public void ValidarComApiQueRecusaDeixaAChaveEmValidacao()
        {
            var chave = StringCipher.Decrypt(ChaveAluno, GlobalStrings.PasswordKeyEmail);
            Assert.Equal("3f2504e0-4f89-11d3-9a0c-0305e82c3301", chave);

            var aluno = new AlunoModel().GetAluno(chave);

            // Status 0 means the key is still in validation, so a refused request must not mark
            // the student as released.
            Assert.Equal(0, aluno.StatusAtivacaoAluno);
            Assert.True(string.IsNullOrEmpty(aluno.Nome));
            Assert.True(string.IsNullOrEmpty(aluno.Email));
        }

        [Fact]
        public void GetAlunoPorNomeEEmailComApiQueRecusaDevolveAlunoVazio()
        {
            var aluno = new AlunoModel().GetAluno("Maria Silva", "maria@cursos.example");

            Assert.Equal(Guid.Empty, aluno.Id);
            Assert.Null(aluno.Nome);
            Assert.Null(aluno.ChaveWindows);
        }

        [Fact]
        public void ValidarAlunoExigeAlunoLiberadoECompleto()
        {
            var aluno = new Aluno
            {
                Id = Guid.NewGuid(),
                Nome = "Maria Silva",
                Email = "maria@cursos.example",
                StatusAtivacaoAluno = 1,
                ChaveWindows = new ChaveWindows { Chave = "U2FsdGVkX18=" }
            };
            var model = new AlunoModel();
            Assert.True(model.ValidarAluno(aluno));

            // Emptying this one field is enough for ValidarAluno to reject the same released
            // student.
            aluno.Email = string.Empty;
            Assert.False(model.ValidarAluno(aluno));
        }
    }
}
