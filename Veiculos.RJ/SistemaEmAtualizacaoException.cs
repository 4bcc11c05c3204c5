/*
 * Defines an exception type that adds no message or data of its own.
 */
using System;
using Veiculos.Shared.Models;

namespace Veiculos.RJ
{
    public class SistemaEmAtualizacaoException : Exception
    {
        public SistemaEmAtualizacaoException() : base()
        {
        }
    }
}
