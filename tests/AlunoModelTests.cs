using AcpbiAcivateClassLibrary.Entities;
using AcpbiActivate.Model;
using System;
using Xunit;

namespace AcpbiActivate.Tests
{
    public class AlunoModelTests
    {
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

            aluno.Email = string.Empty;
            Assert.False(model.ValidarAluno(aluno));
        }
    }
}
