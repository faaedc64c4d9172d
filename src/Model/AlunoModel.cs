/*
 * Talks to the student API at the configured base address. Each call builds its own HttpClient
 * that accepts JSON and blocks on the response. The two GetAluno overloads deserialize the body
 * with Newtonsoft.Json, and a non-success status yields a newly constructed Aluno instead of null.
 * ValidarAluno is a purely local field check, and AtualizarStatusAtivacaoAluno sends a bodiless
 * POST for the given id.
 */
using AcpbiAcivateClassLibrary.Entities;
using AcpbiActivate.Properties;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace AcpbiActivate.Model
{
    public class AlunoModel
    {
        public Aluno GetAluno(string nome, string email)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(Settings.Default.EnderecoApi);

            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // Both values are escaped and null becomes empty, so a name like "Ana Silva" is sent
            // as "Ana%20Silva".
            HttpResponseMessage response = client.GetAsync("api/alunos?nome=" + Uri.EscapeDataString(nome ?? string.Empty) + "&email=" + Uri.EscapeDataString(email ?? string.Empty)).Result;

            var aluno = new Aluno();
            if (response.IsSuccessStatusCode)
            {
                string json = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                aluno = JsonConvert.DeserializeObject<Aluno>(json);
            }
            return aluno;
        }

        public Aluno GetAluno(string id)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(Settings.Default.EnderecoApi);

            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // Here the id is concatenated into the path as given. .Result blocks, and a transport
            // failure is raised wrapped in an AggregateException.
            HttpResponseMessage response = client.GetAsync("api/alunos/" + id).Result;

            var aluno = new Aluno();
            if (response.IsSuccessStatusCode)
            {
                string json = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                aluno = JsonConvert.DeserializeObject<Aluno>(json);
            }
            return aluno;
        }

        public bool ValidarAluno(Aluno aluno)
        {
            bool validateAluno = false;
            // All five conditions must hold; any missing field or a status other than 1 gives
            // false.
            if (aluno != null && aluno.ChaveWindows != null
                && !string.IsNullOrEmpty(aluno.ChaveWindows.Chave)
                && !string.IsNullOrEmpty(aluno.Nome)
                && !string.IsNullOrEmpty(aluno.Email)
                && aluno.StatusAtivacaoAluno == 1)
            {
                validateAluno = true;
            }
            return validateAluno;
        }


        public static void AtualizarStatusAtivacaoAluno(Guid id)
        {
            try
            {
                HttpClient client = new HttpClient();
                client.BaseAddress = new Uri(Settings.Default.EnderecoApi);

                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // The awaiter is taken without waiting, so the request is started and the method
                // returns immediately. Only exceptions thrown before sending reach the catch.
                client.PostAsync("api/alunos/" + id, null).GetAwaiter();
            }
            catch (Exception)
            {
                // O Http pode falhar mas o processo de ativacao continua independente do Status na API
            }

        }

    }
}
