// Stand-in da API de ativação do curso, o servidor de licenças do programa: ela não é refeita aqui.
// Recusa todo pedido, em toda rota, com 403 Forbidden; não guarda alunos nem chaves e nada a faz aprovar.
// Início: dotnet run --project stubs/ApiAtivacaoStub --urls http://127.0.0.1:5199
var app = WebApplication.CreateBuilder(args).Build();

app.Run(context =>
{
    context.Response.StatusCode = StatusCodes.Status403Forbidden;
    return Task.CompletedTask;
});

app.Run();
