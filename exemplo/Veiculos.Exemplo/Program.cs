// Does what the phone's launcher does: starts the (stand-in) device, creates the app and shows its
// Shell, then prints what the screen shows once the first page has settled.
using System;
using System.Linq;
using System.Threading.Tasks;
using Dispositivo;
using Veiculos.RJ;
using Veiculos.Shared.Views;

var app = Aparelho.Inicia<App>();
var shell = (AppShell)app.MainPage;

// The first item checks the store for a newer version, then moves on to CONSULTA.
for (var i = 0; i < 100 && shell.CurrentPage is AtualizacaoPage; i++)
    await Task.Delay(100);

Console.WriteLine($"Página atual: {shell.CurrentItem.Title} ({shell.CurrentPage.GetType().Name})");
Console.WriteLine("Menu: " + string.Join(", ", shell.Items.Select(item => item.Title)));
Console.WriteLine("Cabeçalho: " + shell.Versao);
