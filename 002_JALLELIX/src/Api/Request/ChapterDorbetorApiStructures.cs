using JALLELIX.Api;

namespace JALLELIX.Api.Request
{
}
