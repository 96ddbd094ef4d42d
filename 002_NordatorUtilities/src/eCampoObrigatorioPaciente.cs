/*
 * Marks which patient fields are mandatory, with each field on its own bit so several can be
 * combined. For example, NumUtente | NumBeneficiario is 0x3.
 */
using System;

namespace Nordator.Utilities
{
[Flags]
public enum eCampoObrigatorioPaciente
{
    NumUtente = 0x1,
    NumBeneficiario = 0x2,
    ValidadeNumBeneficiario = 0x4,
    TipoDocumentoDireito = 0x8,
    NumDocumentoDireito = 0x10,
    ValidadeDocumentoDireito = 0x20

}
}
